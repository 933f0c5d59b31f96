/*
 * While attached, listens to the global damage event. Each time its keeper actor is the victim, it
 * attaches a fresh clone of the inner impact to that actor; visits do nothing.
 */
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Skeleton;

class ZGDfiImpactOnPostDamage : ZGDfiImpactBridgeStateState {
	/// <summary>
	/// Lets detach and OnDestroy both call TryUnsubscribe without removing the handler twice.
	/// </summary>
	private bool _isSubscribed	= false;

	private void OnDestroy() {
		TryUnsubscribe();
	}

	protected override void DoVisit(GameObject other) {
	}

	protected override void DoAttach() {
		Subscribe();
	}

	protected override void DoDetach() {
		TryUnsubscribe();
	}

	private void Subscribe() {
		_isSubscribed = true;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorGotDamage += OnActorGotDamage;
	}

	private void Unsubscribe() {
		_isSubscribed = false;
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorGotDamage -= OnActorGotDamage;
		}
	}

	private void TryUnsubscribe() {
		if (_isSubscribed) {
			Unsubscribe();
		}
	}

	private void OnActorGotDamage(ZGDfiActor victim, ZGDfiActor hitter, float damage) {
		// Damage to any other actor is ignored.
		if (keeperActor == victim) {
			ZGDfiActor actor = victim;
			ZGDfiImpactState ownImpact = (ZGDfiImpactState)innerImpact.SmartClone();
			ownImpact.Attach(actor.aspectImpact);
		}
	}
}

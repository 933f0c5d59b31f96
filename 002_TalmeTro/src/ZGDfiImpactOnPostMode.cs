/*
 * While attached, listens for an actor leaving a master mode. When that actor is the keeper and
 * the mode appears in modes, a fresh clone of the inner impact is attached to it. Visits do
 * nothing.
 */
using FF.Hobj;
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Skeleton;

class ZGDfiImpactOnPostMode : ZGDfiImpactBridgeStateState {
	public ZGDfiActorStrategyMaster.ModeType[]	modes;
	/// <summary>
	/// Guards against removing the handler twice when both DoDetach and OnDestroy run.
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
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterDeactivated += OnModeMasterDeactivated;
	}

	private void Unsubscribe() {
		_isSubscribed = false;
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterDeactivated -= OnModeMasterDeactivated;
		}
	}

	private void TryUnsubscribe() {
		if (_isSubscribed) {
			Unsubscribe();
		}
	}

	private void OnModeMasterDeactivated(ZGDfiActor actor, ZGDfiActorStrategyMaster.ModeType modeType) {
		if (keeperActor == actor && CheckMode(modeType)) {
			ZGDfiImpactState ownImpact = (ZGDfiImpactState)innerImpact.SmartClone();
			ownImpact.Attach(actor.aspectImpact);
		}
	}

	/// <summary>
	/// Linear scan of modes; an empty array permits nothing, and modes must not be null.
	/// </summary>
	private bool CheckMode(ZGDfiActorStrategyMaster.ModeType modeType) {
		bool permit = false;

		foreach (ZGDfiActorStrategyMaster.ModeType m in modes) {
			if (m == modeType) {
				permit = true;
				break;
			}
		}

		return permit;
	}
}

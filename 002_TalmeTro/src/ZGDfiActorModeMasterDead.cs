/*
 * Runs an actor through death and respawn as one mode of the master strategy. The mode waits for a
 * pending die order. On activation it raises the actor-die event with the killer and whether a
 * death zone caused the death, then enters one of two absence states that differ only in the
 * action they play. That state moves the actor out of the world to a respawn point, clears finite
 * impacts and ends the die order. After the actor's respawn duration the mode deactivates, and
 * leaving the state restores full hp and moves the actor onto the respawn point.
 */
using UnityEngine;
using JalriNor.Skeleton;

public class ZGDfiActorModeMasterDead : ZGDfiActorModeMaster<ZGDfiActorModeMasterDead.StateType> {

	public enum StateType {
		Inactive,
		AbsenceByHit,
		AbsenceByDeathZone
	}

	public ZGDfiActorModeMasterDead(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy)
		: base(type, priority, strategy) {	

		// One state is made for each StateType value, including Inactive, which is a plain state
		// with no behaviour used as the resting state.
		foreach (StateType stateType in System.Enum.GetValues(typeof(StateType))) {
			var state = DeadState.CreateState(stateType, this);
			AddState(state);
		}

		SetupInitialState(StateType.Inactive);
	}

	public override bool isWaitingForActivation {
		get {
			return orderPool.orderDie != null;
		}
	}

	protected override void DoActivate() {
		var attacker = orderPool.orderDie.contextAsDie.killerActor;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie(actor, attacker, orderPool.orderDie.contextAsDie.isByDeadZone);

		// A death-zone death plays "death_border"; any other death plays "death_hit".
		var nextState = orderPool.orderDie.contextAsDie.isByDeadZone ? StateType.AbsenceByDeathZone : StateType.AbsenceByHit;
		SwitchToState(nextState);
	}

	protected override void DoDeactivate() {
		SwitchToState(StateType.Inactive);
	}

	protected override void DoActiveUpdate() {
		curState.Update();
	}

	// - states ----
	private class DeadState : ModeState<ZGDfiActorModeMasterDead> {
		
		public DeadState(StateType type, ZGDfiActorModeMasterDead owner)
			: base(type, owner) {}
		
		public static ModeState<ZGDfiActorModeMasterDead> CreateState(StateType type, ZGDfiActorModeMasterDead owner) {
			ModeState<ZGDfiActorModeMasterDead> state = null;
			switch (type) {
			case StateType.Inactive:			state = new DeadState(type, owner);                  break;
			case StateType.AbsenceByDeathZone:	state = new StateAbsence(type, owner, "death_border");     break;
			case StateType.AbsenceByHit:		state = new StateAbsence(type, owner, "death_hit"); 	    break;
			default:
				break;
			}
			
			return state;
		}
	}

	private class StateAbsence : StatePlayAction<ZGDfiActorModeMasterDead> {
		
		/// <summary>
		/// The respawn effect starts this many seconds before the absence ends.
		/// </summary>
		const float _dtRespawnOffset = 0.5f;

		float _elapsed;

		ZGDfiRespawnPoint _respawnPoint;
		bool _isRespawnActionPlayed;

		public StateAbsence(StateType type, ZGDfiActorModeMasterDead owner, string actionName)
			: base(type, owner, actionName) {}

		protected override void DoBegin() {
			_elapsed = 0;
			actor.curVelocityX = 0;
			actor.curVelocityY = 0;
			_respawnPoint = null;
			_isRespawnActionPlayed = false;
			
			var respawnModule = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleRespawn>();
			// A forced respawn point set on the actor overrides the one the respawn module picks.
			if (actor.forceRespawn != null) {
				_respawnPoint = actor.forceRespawn;
				respawnModule.MoveOutworldForced(actor, _respawnPoint);
			} else {
				respawnModule.MoveOutworld(actor, out _respawnPoint);
			}

			//Remove all finite impacts
			actor.aspectImpact.RemoveAllFiniteImpacts();
			// This relies on one of the two calls above having set _respawnPoint.
			actor.revicePosition = _respawnPoint.transform.position;
            
			orderPool.orderDie.End();		
		}
		
		protected override void DoEnd() {
			actor.aspectHealth.SetHp(actor.maxHp);
			actor.aspectEnviron.ResetLastFlightTime();
            actor.revicePosition = null;
			
			var respawnModule = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleRespawn>();
			respawnModule.MoveToRespawn(actor);
		}

		protected override void DoUpdate() {
			// The order pool is cleared every frame, so orders issued while dead are dropped.
			orderPool.Clear();

			_elapsed += Time.deltaTime;

			// Example: with respawnDuration 3 the effect plays once, in the first frame where
			// _elapsed reaches 2.5.
			if (!_isRespawnActionPlayed && _elapsed + _dtRespawnOffset >= actor.respawnDuration) {
				_isRespawnActionPlayed = true;

				_respawnPoint.PlayRespawnEffect();
			}

			// Deactivating the owner leads out of this state through DoDeactivate's switch to
			// Inactive.
			if (_elapsed >= actor.respawnDuration) {
				DeactivateOwner();
			}
		}
	}
}

/*
 * Controls an actor standing or running on ground. The mode waits while the actor is landed. Each
 * active update applies the move order: when movement is allowed, a move order sets horizontal
 * velocity to the actor's land velocity and disables braking, and its absence enables braking.
 * Facing follows the move order, or else a scheduled dash. When movement is blocked, horizontal
 * velocity is zeroed and any move order is asked to end. Stand and Run swap on whether horizontal
 * speed exceeds a threshold, and every state switch first raises an event naming the new state.
 */
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;

public class ZGDfiActorModeMasterLand : ZGDfiActorModeMaster<ZGDfiActorModeMasterLand.StateType> {

	/// <summary>
	/// The test is strict: a speed of 0.3 counts as standing and 0.31 as running, in either
	/// direction.
	/// </summary>
	const float _minRunVelocity = 0.3f;

	public enum StateType {
		Inactive,

		Stand,
		Run
	}

	public ZGDfiActorModeMasterLand(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy)
		: base (type, priority, strategy) {

		foreach (StateType stateType in System.Enum.GetValues(typeof(StateType))) {
			var state = LandState.CreateState(stateType, this);
			AddState(state);
		}

		SetupInitialState(StateType.Inactive);
	}

	public override void SwitchToState(ZGDfiActorModeMasterLand.StateType stateType) {
		// The event fires before the switch, including for switches to Inactive.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterLandStateSwitch(actor, stateType);
		base.SwitchToState(stateType);
	}

	// - abstract implement ----
	public override bool isWaitingForActivation {
		get {
			bool isAsserted = true;
			return actor.isLanded == isAsserted;
		}
	}

	protected override void DoActivate() {
		if (isRunning) {
			SwitchToState(StateType.Run);
		}
		else {
			SwitchToState(StateType.Stand);
		}
	}
	
	protected override void DoDeactivate() {
		SwitchToState(StateType.Inactive);
	}

	protected override void DoActiveUpdate() {
		if (actor.movementMask.couldMove) {
			if (orderPool.orderMove != null) {
				actor.curVelocityX = actor.landVelocity;
				actor.headStateMask.isBreakingEnabled = false;
			}
			else {
				actor.headStateMask.isBreakingEnabled = true;
			}

			if (orderPool.orderMove != null) {
				var dirHoriz = orderPool.orderMove.contextAsMove.dirHoriz;
				actor.direction = dirHoriz;
			}
			else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.Dash)) {
				var dirHoriz = orderPool.scheduledOrder.contextAsDash.dirHoriz;
				actor.direction = dirHoriz;
			}
		}
		else {
			actor.curVelocityX = 0f;
			if (orderPool.orderMove != null) {
				orderPool.orderMove.TryEnd();
			}
		}

		// The state update runs after this frame's velocity is set, so Stand and Run compare the
		// new speed.
		curState.Update();
	}

	// - util ----
	public bool isRunning {
		get {
			return Mathf.Abs(actor.curVelocityX) > _minRunVelocity;
		}
	}

	/// <summary>
	/// Sets facing from the move order, else from a scheduled dash, with the same precedence as the
	/// facing step in DoActiveUpdate.
	/// </summary>
	void SetupDirection() {
		if (orderPool.orderMove != null) {
			var dirHoriz = orderPool.orderMove.contextAsMove.dirHoriz;
			actor.direction = dirHoriz;
		}
		else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.Dash)) {
			var dirHoriz = orderPool.scheduledOrder.contextAsDash.dirHoriz;
			actor.direction = dirHoriz;
		}
	}

	// - states ----
	private class LandState : ModeState<ZGDfiActorModeMasterLand> {
		
		public LandState(StateType type, ZGDfiActorModeMasterLand owner)
			: base(type, owner) {}
		
		public static ModeState<ZGDfiActorModeMasterLand> CreateState(StateType type, ZGDfiActorModeMasterLand owner) {
			ModeState<ZGDfiActorModeMasterLand> state = null;
			switch (type) {
			case StateType.Inactive:			state = new LandState(type, owner);                  	 break;
			case StateType.Stand:				state = new StateStand(type, owner, "land_stand");   	 break;
			case StateType.Run:					state = new StateRun(type, owner, "land_run");			 break;
			}
			
			return state;
		}
	}

	private class StateStand : StatePlayAction<ZGDfiActorModeMasterLand> {
		
		public StateStand(StateType type, ZGDfiActorModeMasterLand owner, string actionName)
			: base(type, owner, actionName) {}
		
		protected override void DoUpdate() {
			if (owner.isRunning) {
				owner.SwitchToState(StateType.Run);
			}
		}

		/// <summary>
		/// The end of the animation changes nothing; Stand and Run switch only on isRunning.
		/// </summary>
		protected override void DoUpdatePostActionEnd() {}
	}

	private class StateRun : StatePlayAction<ZGDfiActorModeMasterLand> {
		
		public StateRun(StateType type, ZGDfiActorModeMasterLand owner, string actionName)
			: base(type, owner, actionName) {}
		
		protected override void DoUpdate() {
			if (!owner.isRunning) {
				owner.SwitchToState(StateType.Stand);
			}
		}

		protected override void DoUpdatePostActionEnd() {}
	}
}

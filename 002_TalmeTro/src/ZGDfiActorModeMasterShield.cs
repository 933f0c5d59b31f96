/*
 * Lets an actor hold a shield that drains rage. Activation needs rage above zero, a shield order,
 * and a movement mask that allows shielding. It raises a shield event and picks Land, AirJump when
 * rising, or AirFalling. Each active update drains rage while rage and the order remain, and
 * otherwise asks the strategy to deactivate the mode. Each state begins its shield action on entry
 * and ends it on exit; jump turns to falling when the actor stops rising, and falling turns to
 * land on landing.
 */
using UnityEngine;
using JalriNor.Skeleton;

public class ZGDfiActorModeMasterShield : ZGDfiActorModeMaster<ZGDfiActorModeMasterShield.StateType> {
	
	public enum StateType {
		Inactive,
		
		AirJump,
		AirFalling,
		Land
	}

	public ZGDfiActorModeMasterShield(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy)
		: base(type, priority, strategy) {
		
		foreach (StateType stateType in System.Enum.GetValues(typeof(StateType))) {
			var state = ShieldState.CreateState(stateType, this);
			AddState(state);
		}
		
		SetupInitialState(StateType.Inactive);
	}

	// - abstract implement ----
	public override bool isWaitingForActivation {
		get {
			bool ok = true;
			bool hasRage = strategy.actor.aspectRage.rageCount > 0;
			bool hasShieldOrder = orderPool.orderShield != null;
			bool couldActivate = hasRage && hasShieldOrder && actor.movementMask.couldShield == ok;
			return couldActivate;
		}
	}

	protected override void DoActivate() {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorUseShield(actor);
		if (strategy.actor.isLanded) {
			SwitchToState(StateType.Land);
		}
		else {
			// A vertical velocity of exactly 0 counts as falling.
			if (strategy.actor.curVelocityY > 0) {
				SwitchToState(StateType.AirJump);
			}
			else {
				SwitchToState(StateType.AirFalling);
			}
		}
	}
	
	protected override void DoDeactivate() {
		if (curStateType != StateType.Inactive) {
			SwitchToState(StateType.Inactive);
		}
	}

	protected override void DoActiveUpdate() {
		if (strategy.actor.aspectRage.rageCount > 0 && orderPool.orderShield != null) {
			float blockCostPs = strategy.actor.blockCostPs;
			// Example: blockCostPs 10 and deltaTime 0.02 drain 0.2 rage per frame. The check runs
			// before the drain, so the frame that empties rage still updates, and deactivation
			// happens on the next update.
			strategy.actor.aspectRage.ReduceRage(blockCostPs * Time.deltaTime);
			curState.Update();
		}
		else {
			strategy.DeactivateMode(this);
		}
	}

	// - shield state ----
	private class ShieldState : ModeState<ZGDfiActorModeMasterShield> {
		
		public ShieldState(StateType type, ZGDfiActorModeMasterShield owner)
			: base(type, owner) {}
		
		public static ShieldState CreateState(StateType type, ZGDfiActorModeMasterShield owner) {
			ShieldState state = null;
			switch (type) {
			case StateType.Inactive:
				state = new ShieldState(type, owner);
				break;
			case StateType.Land:
				// Land uses the plain action state with no transitions of its own, so it lasts
				// until the mode deactivates.
				state = new StatePlayAction(type, owner, "shield_land");   	break;
			case StateType.AirFalling:
				state = new StateFalling(type, owner, "shield_air_falling"); 		break;
			case StateType.AirJump:
				state = new StateJump(type, owner, "shield_air_jump");	    break;
			}
			
			return state;
		}
	}

	/// <summary>
	/// Inside this class the name StatePlayAction means this nested type, not the generic
	/// StatePlayAction&lt;T&gt; used by the other modes.
	/// </summary>
	private class StatePlayAction : ShieldState {
		
		string _actionName;
		ZGDfiAction _curAction;

		public StatePlayAction(StateType type, ZGDfiActorModeMasterShield owner, string actionName)
			: base (type, owner) {
			
			this._actionName = actionName;		
		}

		protected override void DoBegin() {
			_curAction = actor.aspectAction.BeginActionSync(_actionName);
		}
		
		protected override void DoEnd() {
			// End is skipped when the action is no longer begun.
			if (_curAction.isBegun) {
				_curAction.End();
			}
		}

		protected ZGDfiAction curAction {
			get {
				return _curAction;
			}
		}
	}

	private class StateJump : StatePlayAction {
		
		public StateJump(StateType type, ZGDfiActorModeMasterShield owner, string actionName)
			: base(type, owner, actionName) {}
		
		protected override void DoUpdate() {
			if (strategy.actor.curVelocityY <= 0) {
				owner.SwitchToState(StateType.AirFalling);
			}
		}
	}
	
	private class StateFalling : StatePlayAction {
		
		public StateFalling(StateType type, ZGDfiActorModeMasterShield owner, string actionName)
			: base(type, owner, actionName) {}
		
		protected override void DoUpdate() {
			if (strategy.actor.isLanded) {
				owner.SwitchToState(StateType.Land);
			}
		}
	}
}

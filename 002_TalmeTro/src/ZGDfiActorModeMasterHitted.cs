/*
 * Drives an actor's reaction to being hit. The mode activates on a hit order that can still be
 * used, consumes it, and picks a state from the hit context: Strong for strong hits, the air chain
 * when the hit flips the actor or the actor is airborne, and the land chain otherwise. Weak hits
 * run prep, then hit, then recover. Air states and Strong hand over to Getup once the actor is
 * landed and not rising. Recover, Strong and Getup end by deactivating the mode. While the mode is
 * active, a usable hit order of a different instance restarts the chain and raises the combo
 * count, which scales knockback and rotates animations.
 */
using UnityEngine;
using JalriNor.Model;
using System.Linq;

public class ZGDfiActorModeMasterHitted : ZGDfiActorModeMaster<ZGDfiActorModeMasterHitted.StateType> {
	
	public enum StateType {
		Inactive,
		
		LandPrep,
		LandHit,
		LandRecover,
		
		AirPrep,
		AirHit,
		AirRecover,
		
		Strong,
		Getup
	}

	//var
	int _comboHitCount;
	/// <summary>
	/// Recomputed on every active update; true only in the update where a new hit is accepted.
	/// </summary>
	bool _isTakeNewHit;
	/// <summary>
	/// Its context feeds hitContext, and it is compared by reference to tell a new hit from the one
	/// already handled.
	/// </summary>
	ZGDfiOrder _lastHitOrder;

	public ZGDfiActorModeMasterHitted(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy)
		: base(type, priority, strategy) {
		
		foreach (StateType stateType in System.Enum.GetValues(typeof(StateType))) {
			var state = HittedState.CreateState(stateType, this);
			AddState(state);
		}

		SetupInitialState(StateType.Inactive);
	}
	
	public override bool isWaitingForActivation {
		get {
			bool isAsserted = true;
			return orderPool.orderHit != null && orderPool.orderHit.couldBeUsed == isAsserted;
		}
	}

	protected override void DoActivate() {
		// The hit is consumed before its context is read.
		orderPool.orderHit.Use();

		// The combo count is zero for the first hit of a chain.
		_comboHitCount = 0;
		_lastHitOrder = orderPool.orderHit;
		SwitchToHitState();
	}

	protected override void DoDeactivate() {
		if (curStateType != StateType.Inactive) {
			SwitchToState(StateType.Inactive);
		}
	}
	
	protected override void DoActiveUpdate() {
		//If receive new hit, switch to a new hit state
		_isTakeNewHit = orderPool.orderHit != null && 
		                orderPool.orderHit.couldBeUsed && 
		                !ReferenceEquals(orderPool.orderHit, _lastHitOrder);
		
		if (_isTakeNewHit) {
			orderPool.orderHit.Use();
			// Going through Inactive first means the hit state below is entered anew, even if it
			// has the same type as the current one.
			SwitchToState(StateType.Inactive);

			_lastHitOrder = orderPool.orderHit;
			_comboHitCount++;			
			SwitchToHitState();
		}
		else {
			// The current state does not update in a frame where a new hit was accepted.
			curState.Update();
		}
	}

	// - util ----
	public int comboHitCount {
		get {
			return _comboHitCount;
		}
	}

	public ZGDfiOrder.ContextHit hitContext {
		get {
			return _lastHitOrder.contextAsHit;
		}
	}

	public bool isTakeNewHit {
		get {
			return _isTakeNewHit;
		}
	}

	public void SetupActorMovement() {
		strategy.actor.direction = hitContext.hitDirection.Opposite();
		// Each combo hit adds 20 percent, so hitVelocity 10 with comboHitCount 2 gives 14.
		float velocity = hitContext.hitVelocity * (1 + 0.2f*comboHitCount);
		// X is negated, so angle 0 pushes along negative x at full speed and 90 pushes straight
		// up; at 30 degrees and speed 14, x is about -12.12 and y is 7.
		strategy.actor.curVelocityX = -velocity * Mathf.Cos(hitContext.hitAngle*Mathf.Deg2Rad);
		strategy.actor.curVelocityY = velocity * Mathf.Sin (hitContext.hitAngle*Mathf.Deg2Rad);
	}

	public void SwitchToHitState() {
		// A strong hit takes precedence over a flip or an airborne actor.
		if (hitContext.powerType == ZGDfiImpactHit.PowerType.Strong) {
			SwitchToState(StateType.Strong);
		}
		else if (hitContext.isFlip || !actor.isLanded) {
			SwitchToState(StateType.AirPrep);
		}
		else {
			SwitchToState(StateType.LandPrep);
		}
	}

	// - states ----
	private class HittedState : ModeState<ZGDfiActorModeMasterHitted> {

		public HittedState(StateType type, ZGDfiActorModeMasterHitted owner)
			: base(type, owner) {}
		
		public static ModeState<ZGDfiActorModeMasterHitted> CreateState(StateType type, ZGDfiActorModeMasterHitted owner) {
			ModeState<ZGDfiActorModeMasterHitted> state = null;
			switch (type) {
			case StateType.Inactive:			state = new HittedState(type, owner);		break;

			case StateType.AirPrep:				state = new StateWeakPrep(type, owner, StateType.AirHit, true, "hitted_air_prep");		break;
			case StateType.AirHit:				state = new StateWeakHit(type, owner, StateType.AirRecover, true, "hitted_air_hit");		break;
			case StateType.AirRecover:			state = new StateWeakRecover(type, owner, true, "hitted_air_recover");						break;

			case StateType.LandPrep:			state = new StateWeakPrep(type, owner, StateType.LandHit, false, "hitted_land_1_prep", "hitted_land_2_prep");        break;
			case StateType.LandHit:				state = new StateWeakHit(type, owner, StateType.LandRecover, false, "hitted_land_1_hit", "hitted_land_2_hit");				break;
			case StateType.LandRecover:			state = new StateWeakRecover(type, owner, false, "hitted_land_1_recover", "hitted_land_2_recover");	break;

			case StateType.Strong:				state = new StateStrong(type, owner,  "hitted_strong");		break;
			case StateType.Getup:				state = new StateGetup(type, owner, "hitted_getup");	    break;
			}
			
			return state;
		}

		protected ZGDfiOrder.ContextHit hitContext {
			get {
				return owner.hitContext;
			}
		}
	}

	/// <summary>
	/// Base for hit states: it picks the animation by combo count and, when allowed, hands over to
	/// Getup once the actor lands.
	/// </summary>
	private class StateTakeHit : StatePlayAction<ZGDfiActorModeMasterHitted> {

		bool _couldGetUp;
		string[] _actions;

		public StateTakeHit(StateType type, ZGDfiActorModeMasterHitted owner, bool couldGetUp, params string[] actions)
			: base(type, owner, null) {
			_couldGetUp = couldGetUp;
			_actions = actions;
		}


		public override void Begin () {
			// Example: the land states have two actions, so combo 3 gives index 1; the air states
			// have one, so they always use index 0.
			int actionPos = owner.comboHitCount % _actions.Count();
			// The action name is set before base.Begin, so the state begins with this combo's
			// animation.
			actionName = _actions[actionPos];
			base.Begin ();
		}

		protected override void DoUpdate () {
			if (_couldGetUp) {
				// Only the air states and Strong pass couldGetUp as true.
				bool isStateFinished = actor.isLanded && actor.curVelocityY <= 0;
				if (isStateFinished) {
					owner.SwitchToState(StateType.Getup);
				}
			}
		}
	}

	private class StateWeakPrep : StateTakeHit {
		
		StateType _nextState;
		
		public StateWeakPrep(StateType type, ZGDfiActorModeMasterHitted owner, StateType nextState, bool couldGetUp, params string[] actions)
			: base(type, owner, couldGetUp, actions) {		
			_nextState = nextState;
		}

		protected override void DoBegin() {
			base.DoBegin();
			// Knockback is applied once, at the start of prep.
			owner.SetupActorMovement();
		}

		protected override void DoUpdatePostActionEnd() {
			owner.SwitchToState(_nextState);
		}
	}

	private class StateWeakHit : StateTakeHit {
		
		StateType _nextState;
		
		float _timeElapsed;
		
		public StateWeakHit(StateType type, ZGDfiActorModeMasterHitted owner, StateType nextState, bool couldGetUp, params string[] actions)
			: base(type, owner, couldGetUp, actions) {			
			_nextState = nextState;
		}

		protected override void DoBegin() {
			base.DoBegin();
			_timeElapsed = 0;
		}
		
		protected override void DoUpdate() {
			base.DoUpdate();
			
			_timeElapsed += Time.deltaTime;
			// The state leaves after takeHitDuration whether or not the animation has ended, since
			// DoUpdatePostActionEnd below does nothing.
			if (_timeElapsed > owner.hitContext.takeHitDuration) {
				owner.SwitchToState(_nextState);
			}
		}

		protected override void DoUpdatePostActionEnd() {}
	}

	private class StateWeakRecover : StateTakeHit {
		
		public StateWeakRecover(StateType type, ZGDfiActorModeMasterHitted owner, bool couldGetUp, params string[] actions)
			: base(type, owner, couldGetUp, actions) {}
		
		protected override void DoUpdatePostActionEnd() {
			DeactivateOwner();
		}
	}

	private class StateStrong : StateTakeHit {
		
		/// <summary>
		/// Strong always allows getup.
		/// </summary>
		public StateStrong(StateType type, ZGDfiActorModeMasterHitted owner, params string[] actions)
			: base(type, owner, true, actions) {}

		protected override void DoBegin() {
			base.DoBegin();
			owner.SetupActorMovement();
		}

		protected override void DoUpdatePostActionEnd() {
			DeactivateOwner();
		}
	}

	private class StateGetup : StatePlayAction<ZGDfiActorModeMasterHitted> {
		
		public StateGetup(StateType type, ZGDfiActorModeMasterHitted owner, string actionName)
			: base(type, owner, actionName) {}

		protected override void DoUpdatePostActionEnd() {
			DeactivateOwner();
		}
	}
}

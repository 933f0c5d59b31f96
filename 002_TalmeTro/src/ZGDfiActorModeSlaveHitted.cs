/*
 * Hit-reaction mode for a slave actor. It activates when the order pool holds a usable hit order,
 * then plays prep, hit and recover animations down a strong, air or land branch chosen from the
 * hit's context. DoActivate consumes the order and remembers it. While the mode is active, any
 * further usable hit order that is a different object restarts the chain and raises the combo
 * count. The combo count scales knockback velocity and rotates between alternate animation names.
 * Each chain ends when a recover, strong or getup state finishes its action and calls
 * DeactivateOwner, which hands control back to the strategy.
 */
using UnityEngine;
using System;
using System.Linq;
using FF.Utility;
using JalriNor.Model;

public class ZGDfiActorModeSlaveHitted : ZGDfiActorModeSlave<ZGDfiActorModeSlaveHitted.StateType> {
    //--------------------------------------------------	
	public enum StateType {
		Inactive,
		LandPrep,
		LandHit,
		LandRecover,
		AirPrep,
		AirHit,
		AirRecover,
		Strong,
		Getup,
	}
    //--------------------------------------------------	
	private int _comboHitCount;
	private bool _isTakeNewHit;
	private ZGDfiOrder _lastHitOrder;
    //--------------------------------------------------	
	public ZGDfiActorModeSlaveHitted(ZGDfiActorStrategySlave.ModeType type, int priority, ZGDfiActorStrategySlave strategy)
		:base(type, priority, strategy) {
		// Every StateType value gets a state object from CreateState, so SwitchToState can reach
		// any of them. Inactive is a plain HittedState with no behaviour of its own.
		foreach (StateType t in Enum.GetValues(typeof(StateType))) {
			var state = HittedState.CreateState(t, this);
			AddState(state);
		}

		SetupInitialState(StateType.Inactive);
	}
	//==================================================	
	public override bool isWaitingForActivation {
		get {
			var b = true;
			// Comparing with b, which is true, is the same as testing couldBeUsed. The null check
			// comes first, so a missing hit order means the mode is not waiting.
			return orderPool.orderHit != null && orderPool.orderHit.couldBeUsed == b;
		}
	}
	//--------------------------------------------------	
	protected override void DoActivate () {
		// The hit order is stored before SwitchToHitState runs, because hitContext reads
		// _lastHitOrder to choose the branch.
		orderPool.orderHit.Use();
		_comboHitCount = 0;
		_lastHitOrder = orderPool.orderHit;
		SwitchToHitState();
	}
	//--------------------------------------------------	
	protected override void DoDeactivate () {
		// This guard skips a switch from Inactive to Inactive.
		if (curStateType != StateType.Inactive) {
			SwitchToState(StateType.Inactive);
		}
	}
    //--------------------------------------------------	
	protected override void DoActiveUpdate () {
		// A hit counts as new only if it is usable and is a different object from the stored
		// order, so the order that started the chain cannot retrigger itself. For example, order A
		// activates the mode with combo 0, and a distinct order B arriving while the mode is
		// active gives combo 1.
		_isTakeNewHit = orderPool.orderHit != null && orderPool.orderHit.couldBeUsed && !ReferenceEquals(orderPool.orderHit, _lastHitOrder);
		if (_isTakeNewHit) {
			orderPool.orderHit.Use();
			// Switching to Inactive first ends the current state and its running action.
			// _lastHitOrder is then updated before SwitchToHitState, so the new chain reads the
			// new hit's context.
			SwitchToState(StateType.Inactive);
            _lastHitOrder = orderPool.orderHit;            
			_comboHitCount++;
			SwitchToHitState();
		} else {
			curState.Update();
		}
	}
    //==================================================	
	public int comboHitCount {
		get {
			return _comboHitCount;
		}
	}
	//--------------------------------------------------	
    public ZGDfiOrder.ContextHit hitContext {
		get {
			// This reads the stored order, which stays null until DoActivate has run, so reading
			// it earlier throws.
			return _lastHitOrder.contextAsHit;
		}
	}
	//--------------------------------------------------	
	public bool isTakeNewHit {
		get { return _isTakeNewHit; }
	}
    //--------------------------------------------------	
	public void SetupActorMovement() {
		strategy.actor.direction = hitContext.hitDirection.Opposite();
		// Knockback speed grows by 20% of the base per combo hit. For example, hitVelocity 10 with
		// comboHitCount 2 gives 14, and at hitAngle 30 degrees that becomes X = -14·cos30 ≈ -12.1
		// and Y = 14·sin30 = 7.
		float velocity = hitContext.hitVelocity * (1 + 0.2f * comboHitCount);
		strategy.actor.curVelocityX = - velocity * Mathf.Cos(hitContext.hitAngle * Mathf.Deg2Rad);
		strategy.actor.curVelocityY = velocity * Mathf.Sin(hitContext.hitAngle * Mathf.Deg2Rad);
	}
    //--------------------------------------------------	
	public void SwitchToHitState() {
		// Strong power takes priority over every other case. Otherwise a flip hit or an airborne
		// actor takes the air branch. Only a non-flip hit on a landed actor takes the land branch.
		if (hitContext.powerType == ZGDfiImpactHit.PowerType.Strong) {
			SwitchToState(StateType.Strong);			
		} else if (hitContext.isFlip || !actor.isLanded) {
			SwitchToState(StateType.AirPrep);			
		} else {
			SwitchToState(StateType.LandPrep);			
		}
	}
	
	//##################################################	
	private class HittedState : ModeState<ZGDfiActorModeSlaveHitted> {
		public HittedState(StateType type, ZGDfiActorModeSlaveHitted owner)
			:base(type, owner) {
		}

		/// <summary>
		/// Air states get one animation name and can cut to Getup. Land states get two names and
		/// cannot. Strong and Getup each get a single name.
		/// </summary>
		public static ModeState<ZGDfiActorModeSlaveHitted> CreateState(StateType type, ZGDfiActorModeSlaveHitted owner) {
			ModeState<ZGDfiActorModeSlaveHitted> state = null;
			switch (type) {
				case StateType.Inactive: 
					state = new HittedState(type, owner);
					break;

				case StateType.AirPrep:
					state = new StateWeakPrep(type, owner, StateType.AirHit, true, "hitted_air_prep");
					break;
				case StateType.AirHit:
					state = new StateWeakHit(type, owner, StateType.AirRecover, true, "hitted_air_hit");				
					break;
				case StateType.AirRecover:
					state = new StateWeakRecover(type, owner, true, "hitted_air_recover");				
					break;

				case StateType.LandPrep:
					state = new StateWeakPrep(type, owner, StateType.LandHit, false, "hitted_land_1_prep", "hitted_land_2_prep");
					break;
				case StateType.LandHit:
					state = new StateWeakHit(type, owner, StateType.LandRecover, false, "hitted_land_1_hit", "hitted_land_2_hit");				
					break;
				case StateType.LandRecover:
					state = new StateWeakRecover(type, owner, false, "hitted_land_1_recover", "hitted_land_2_recover");				
					break;

				case StateType.Strong:
					state = new StateStrong(type, owner, "hitted_strong");				
					break;
				case StateType.Getup:
					state = new StateGetup(type, owner, "hitted_getup");				
					break;
			}
			return state;
		}
		//----------------------------------------------	
		protected ZGDfiOrder.ContextHit hitContext {
			get {
				return owner.hitContext;
			}
		}
		//----------------------------------------------
	}
	//==================================================	
	private class StateTakeHit : StatePlayAction<ZGDfiActorModeSlaveHitted> {
		private bool _couldGetUp;
		private string[] _actions;
		
		public StateTakeHit(StateType type, ZGDfiActorModeSlaveHitted owner, bool couldGetUp, params string[] actions)
			:base(type, owner, null) {
			_couldGetUp = couldGetUp;
			_actions = actions;
		}
		
		public override void Begin ()
		{
			// The animation is picked by combo count modulo the number of names. With two land
			// names, combo 0 plays the first, 1 the second and 2 the first again. It must be set
			// before base.Begin, which starts the action by actionName.
			var index = owner.comboHitCount % _actions.Count();
			this.actionName = _actions[index];
			base.Begin();
		}

		protected override void DoUpdate ()	{
			if (_couldGetUp) {
				// This check runs only while the action is still running. A state allowed to get
				// up jumps to Getup once the actor has landed and is not moving upward.
				var isGetup = actor.isLanded && actor.curVelocityY <= 0;
				if (isGetup) {
					owner.SwitchToState(StateType.Getup);
				}
			}
		}
	}
	//==================================================	
	private class StateWeakPrep : StateTakeHit {
		private StateType _nextState;
		//--------------------------------------------------		
		public StateWeakPrep(StateType type, ZGDfiActorModeSlaveHitted owner, StateType nextState, bool couldGetUp, params string[] actions)
			:base(type, owner, couldGetUp, actions) {
			_nextState = nextState;
		}
		//--------------------------------------------------	
		protected override void DoBegin () {
			base.DoBegin();
			// Knockback is applied when a prep state starts; the following hit and recover states
			// do not apply it again.
			owner.SetupActorMovement();	
		}
		//--------------------------------------------------
		protected override void DoUpdatePostActionEnd() {
			// A prep state advances to its hit state only when its animation has finished.
			owner.SwitchToState(_nextState);
		}
	}
	//--------------------------------------------------	
	private class StateWeakHit : StateTakeHit {
		private StateType _nextState;
		private float _timeElapsed;

		public StateWeakHit(StateType type, ZGDfiActorModeSlaveHitted owner, StateType nextState, bool couldGetUp, params string[] actions)
			:base(type, owner, couldGetUp, actions) {
			_nextState = nextState;
		}
		protected override void DoBegin () {
			base.DoBegin();
			_timeElapsed = 0.0f;
		}
		protected override void DoUpdate ()
		{
			base.DoUpdate ();
			// Time accumulates only while the action is running, after base.DoUpdate has made its
			// getup check. The state moves on once the total exceeds the hit's takeHitDuration
			// seconds.
			_timeElapsed += Time.deltaTime;
			if (_timeElapsed > owner.hitContext.takeHitDuration) {
				owner.SwitchToState(_nextState);
			}
		}
		/// <summary>
		/// This override is empty, so leaving the hit state is driven by the timer in DoUpdate, not
		/// by the action ending.
		/// </summary>
		protected override void DoUpdatePostActionEnd() {
		}
	}
	//--------------------------------------------------	
	private class StateWeakRecover : StateTakeHit {
		public StateWeakRecover(StateType type, ZGDfiActorModeSlaveHitted owner, bool couldGetUp, params string[] actions)
			:base(type, owner, couldGetUp, actions) {
		}
		protected override void DoUpdatePostActionEnd() {
			// The chain ends when the recover animation finishes, and the strategy then picks the
			// next waiting mode.
			DeactivateOwner();
		}
	}
	//==================================================	
	private class StateStrong : StateTakeHit {
		public StateStrong(StateType type, ZGDfiActorModeSlaveHitted owner, params string[] actions)
			:base(type, owner, true, actions) {
		}
		protected override void DoBegin () {
			base.DoBegin();
			// Strong has no prep state, so it applies knockback itself on entry.
			owner.SetupActorMovement();
		}
		protected override void DoUpdatePostActionEnd() {
			DeactivateOwner();
		}
	}
	//==================================================	
	private class StateGetup : StatePlayAction<ZGDfiActorModeSlaveHitted> {
		public StateGetup(StateType type, ZGDfiActorModeSlaveHitted owner, string actionName)
			:base(type, owner, actionName) {
		}
		/// <summary>
		/// Getting up finishes the hit reaction, and control returns to the strategy.
		/// </summary>
		protected override void DoUpdatePostActionEnd() {
			DeactivateOwner();
		}
	}
	
	//##################################################	
}

/*
 * Runs the "master" actor's movement modes, mainly the airborne one, as small state machines
 * driven by an order pool. CreateMode maps a ModeType to its concrete mode class and priority. The
 * Air mode builds one state object for every StateType value, picks its first state in DoActivate
 * from the landed flag and any usable JumpUp or JumpDown order, and then forwards each
 * DoActiveUpdate to the current state. The states move between one another by calling
 * SwitchToState on the owner. Each path ends by deactivating the mode. The last double jump is
 * recorded on the owner so that only one double jump is allowed per flight.
 */
using UnityEngine;
using System;
using JalriNor.Model;
using JalriNor.Skeleton;
using TalmeTro;

public abstract class ZGDfiActorModeMaster<TEnumState> : ZGDfiActorMode<TEnumState, ZGDfiActorStrategyMaster.ModeType> where TEnumState : struct, IComparable
{
	public ZGDfiActorModeMaster(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy) : base(type, priority, strategy)
	{
	}

	/// <summary>
	/// Priorities passed here run from 0 (Land) to 6 (Dead), and Attack and AttackDash share 4. Any
	/// ModeType value without a case returns null.
	/// </summary>
	public static ZGDfiIActorMode<ZGDfiActorStrategyMaster.ModeType> CreateMode(ZGDfiActorStrategyMaster.ModeType type, ZGDfiActorStrategyMaster strategy)
	{
		ZGDfiIActorMode<ZGDfiActorStrategyMaster.ModeType> mode = null;
		
		switch (type)
		{
			case ZGDfiActorStrategyMaster.ModeType.Land:
				mode = new ZGDfiActorModeMasterLand(type, 0, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Air:
				mode = new ZGDfiActorModeMasterAir(type, 1, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Dash:
				mode = new ZGDfiActorModeMasterDash(type, 2, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Shield:
				mode = new ZGDfiActorModeMasterShield(type, 3, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Attack:
				mode = new ZGDfiActorModeMasterAttack(type, 4, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.AttackDash:
				mode = new ZGDfiActorModeMasterAttackDash(type, 4, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Hitted:
				mode = new ZGDfiActorModeMasterHitted(type, 5, strategy);
				break;
			
			case ZGDfiActorStrategyMaster.ModeType.Dead:
				mode = new ZGDfiActorModeMasterDead(type, 6, strategy);
				break;
		}
		
		return mode;
	}

	/// <summary>
	/// Calls the base first, so the activation event goes out only after the base activation has
	/// run. Deactivate follows the same order.
	/// </summary>
	public override void Activate()
	{
		base.Activate();
		
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterActivated(actor, type);
	}
	
	public override void Deactivate()
	{
		base.Deactivate();
		
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterDeactivated(actor, type);
	}
}

public class ZGDfiActorModeMasterAir : ZGDfiActorModeMaster<ZGDfiActorModeMasterAir.StateType>
{
	/// <summary>
	/// Inactive must stay a member because the constructor sets it as the initial state and
	/// DoDeactivate returns to it.
	/// </summary>
	public enum StateType
	{
		Inactive,
		
		Crouch,
		JumpDown,
		JumpUp,
		JumpDouble,
		FallPrep,
		Falling,
		Landing,
	}
	
	private class AirState : ModeState<ZGDfiActorModeMasterAir>
	{
		public AirState(StateType type, ZGDfiActorModeMasterAir owner) : base(type, owner)
		{
		}

		/// <summary>
		/// Every StateType needs a case here. The constructor iterates all enum values, so a value
		/// with no case would pass null to AddState. Inactive gets a plain AirState, which plays no
		/// action.
		/// </summary>
		public static ZGDfiActorMode<StateType, ZGDfiActorStrategyMaster.ModeType>.ModeState<ZGDfiActorModeMasterAir> CreateState(StateType type, ZGDfiActorModeMasterAir owner)
		{
			ModeState<ZGDfiActorModeMasterAir> state = null;
			
			switch (type)
			{
				case StateType.Inactive:
					state = new AirState(type, owner);
					break;
				
				case StateType.Crouch:
					state = new StateCrouch(type, owner, "air_crouch");
					break;
				
				case StateType.JumpUp:
					state = new StateJumpUp(type, owner, "air_jump_up");
					break;
				
				case StateType.JumpDown:
					state = new StateJumpDown(type, owner, "air_jump_down");
					break;
				
				case StateType.JumpDouble:
					state = new StateJumpDouble(type, owner, "air_jump_double");
					break;
				
				case StateType.FallPrep:
					state = new StateFallPrep(type, owner, "air_fall_prep");
					break;
				
				case StateType.Falling:
					state = new StateFalling(type, owner, "air_falling");
					break;
				
				case StateType.Landing:
					state = new StateLanding(type, owner, "air_landing");
					break;
			}
			
			return state;
		}
		
		protected bool isFalling
		{
			get
			{
				// A negative vertical velocity counts as falling. Zero does not.
				return strategy.actor.curVelocityY < 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Crouch is used on the ground when a JumpDown order arrives but the surface cannot be
	/// pierced.
	/// </summary>
	private class StateCrouch : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		private ZGDfiOrder _moveOrderOnBegin;
		
		public StateCrouch(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoBegin()
		{
			base.DoBegin();
			
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorJumpDown(actor);
			
			// Stores the move order that is current at entry. This lets DoUpdate tell a new move
			// order apart from one that was already held when the crouch began.
			_moveOrderOnBegin = orderPool.orderMove;
			orderPool.scheduledOrder.TryUse();
		}
		
		/// <summary>
		/// Checks run in this order: JumpDown, then JumpUp, then a new move order, then losing
		/// ground. If a JumpDown order is usable but piercing is still impossible, nothing changes
		/// this frame and the order stays pending.
		/// </summary>
		protected override void DoUpdate()
		{
			if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpDown) && orderPool.scheduledOrder.couldBeUsed)
			{
				if (actor.movementMask.couldJumpDown && strategy.actor.aspectEnviron.couldPierce)
				{
					owner.SwitchToState(StateType.JumpDown);
				}
			}
			else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed)
			{
				if (owner.actor.movementMask.couldJumpUp)
				{
					owner.SwitchToState(StateType.JumpUp);
				}
				else
				{
					orderPool.scheduledOrder.TryEnd();
				}
			}
			else if (orderPool.orderMove != null && orderPool.orderMove != _moveOrderOnBegin)
			{
				DeactivateOwner();
			}
			else if (!actor.isLanded)
			{
				owner.SwitchToState(StateType.Falling);
			}
		}
		
		/// <summary>
		/// Left empty so the crouch holds after its action finishes.
		/// </summary>
		protected override void DoUpdatePostActionEnd()
		{
		}
	}
	
	private class StateJumpDown : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		public StateJumpDown(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoBegin()
		{
			// The event is raised before base.DoBegin, unlike in Crouch where it follows it.
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorJumpDown(actor);
			
			base.DoBegin();
			// Ends the JumpDown order so it cannot fire a second time. Timed piercing then lets
			// the actor drop through the surface. DoEnd switches piercing off on any exit.
			orderPool.scheduledOrder.TryEnd();
			actor.aspectEnviron.EnablePiercingTimed();
		}
		
		protected override void DoEnd()
		{
			actor.aspectEnviron.TrySetPiercing(false);
		}
		
		protected override void DoUpdate()
		{
			if (strategy.actor.isLanded)
			{
				owner.SwitchToState(StateType.Landing);
			}
		}
		
		protected override void DoUpdatePostActionEnd()
		{
			owner.SwitchToState(StateType.Falling);
		}
	}
	
	private class StateJumpUp : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		private float _timeElapsed;
		
		public StateJumpUp(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoBegin()
		{
			base.DoBegin();
			
			orderPool.scheduledOrder.Use();
			// Sets the vertical speed outright instead of adding to it, so the launch speed is the
			// same whatever the speed was before.
			actor.curVelocityY = actor.jumpVelocity;
			
			_timeElapsed = 0.0f;
		}
		
		protected override void DoUpdate()
		{
			// While a usable JumpUp order is pending, the else branch is skipped. The switch to
			// FallPrep therefore waits until the order is used or ended.
			if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed == true)
			{
				// The comparison is strict, and the timer grows only after these checks, so the
				// first update sees 0. For a delay of 0.1 s at 60 frames per second, update k sees
				// (k-1)/60, and the double jump is first allowed on the eighth update (7/60 ≈
				// 0.117).
				if (owner.couldDoubleJump && ZConst.actorJumpDoubleDelay < _timeElapsed)
				{
					if (owner.actor.movementMask.couldJumpDouble)
					{
						owner.SwitchToState(StateType.JumpDouble);
					}
					else
					{
						orderPool.scheduledOrder.TryEnd();
					}
				}
			}
			else if (strategy.actor.curVelocityY < 0.0f)
			{
				owner.SwitchToState(StateType.FallPrep);
			}
			
			_timeElapsed += Time.deltaTime;
		}
		
		protected override void DoUpdatePostActionEnd()
		{
		}
	}
	
	private class StateJumpDouble : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		public StateJumpDouble(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoBegin()
		{
			base.DoBegin();
			
			orderPool.scheduledOrder.Use();
			// Saves the current flight time so that couldDoubleJump returns false for the rest of
			// this flight.
			owner.lastDoubleJumpFlightTime = strategy.actor.aspectEnviron.lastFlightTime;
			actor.curVelocityY = actor.jumpVelocity;
		}
		
		protected override void DoUpdate()
		{
			// Goes straight to Falling and skips FallPrep, which is used only after a single jump.
			if (strategy.actor.curVelocityY < 0.0f)
			{
				owner.SwitchToState(StateType.Falling);
			}
		}
		
		protected override void DoUpdatePostActionEnd()
		{
		}
	}
	
	private class StateFallPrep : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		public StateFallPrep(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		/// <summary>
		/// Landing has precedence over a pending JumpUp order. From here a usable JumpUp order goes
		/// to JumpDouble if the movement mask allows it, and otherwise it is ended.
		/// </summary>
		protected override void DoUpdate()
		{
			if (strategy.actor.isLanded)
			{
				owner.SwitchToState(StateType.Landing);
			}
			else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed == true)
			{
				if (actor.movementMask.couldJumpDouble)
				{
					owner.SwitchToState(StateType.JumpDouble);
				}
				else
				{
					orderPool.scheduledOrder.TryEnd();
				}
			}
		}
		
		protected override void DoUpdatePostActionEnd()
		{
			owner.SwitchToState(StateType.Falling);
		}
	}
	
	private class StateFalling : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		public StateFalling(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoEnd()
		{
			actor.aspectEnviron.TrySetPiercing(false);
		}
		
		protected override void DoUpdate()
		{
			// Both flags are read before the landed check. The branches below still give landing
			// precedence, then the double jump, then dropping through.
			bool couldDoubleJump = orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed == true && owner.couldDoubleJump;
			bool couldJumpTopple = orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpDown) && orderPool.scheduledOrder.couldBeUsed == true;

			if (strategy.actor.isLanded)
			{
				owner.SwitchToState(StateType.Landing);
			}
			else if (couldDoubleJump)
			{
				if (actor.movementMask.couldJumpDouble)
				{
					owner.SwitchToState(StateType.JumpDouble);
				}
				else
				{
					orderPool.scheduledOrder.TryEnd();
				}
			}
			else if (couldJumpTopple)
			{
				orderPool.scheduledOrder.TryEnd();
				actor.aspectEnviron.EnablePiercingTimed();
			}
		}
		
		protected override void DoUpdatePostActionEnd()
		{
		}
	}
	
	private class StateLanding : StatePlayAction<ZGDfiActorModeMasterAir>
	{
		public StateLanding(StateType type, ZGDfiActorModeMasterAir owner, string actionName) : base(type, owner, actionName)
		{
		}
		
		protected override void DoUpdate()
		{
			// While grounded, a usable JumpUp order starts a new jump, and a move order ends the
			// mode. Otherwise the landing action keeps playing. If the ground is lost, the state
			// switches to Falling.
			if (strategy.actor.isLanded)
			{
				if (owner.orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed)
				{
					if (owner.actor.movementMask.couldJumpUp)
					{
						owner.SwitchToState(StateType.JumpUp);
					}
					else
					{
						orderPool.scheduledOrder.TryEnd();
					}
				}
				else if (owner.orderPool.orderMove != null)
				{
					DeactivateOwner();
				}
			}
			else
			{
				owner.SwitchToState(StateType.Falling);
			}
		}
		
		protected override void DoUpdatePostActionEnd()
		{
			// When the landing action finishes, the mode is deactivated through the strategy.
			owner.strategy.DeactivateMode(owner);
		}
	}

	/// <summary>
	/// Starts at 0, so the first double jump needs lastFlightTime to be greater than 0.
	/// </summary>
	private float _lastDoubleJumpFlightTime;

	public ZGDfiActorModeMasterAir(ZGDfiActorStrategyMaster.ModeType type, int priority, ZGDfiActorStrategyMaster strategy) : base(type, priority, strategy)
	{
		foreach (StateType eachType in Enum.GetValues(typeof(StateType)))
		{
			ModeState<ZGDfiActorModeMasterAir> eachState = AirState.CreateState(eachType, this);
			AddState(eachState);
		}
		
		SetupInitialState(StateType.Inactive);
	}

    public override bool isWaitingForActivation
    {
        get
        {
            // The mode wants activation whenever the actor is airborne or a usable JumpUp or
            // JumpDown order is scheduled.
            bool isWaiting = false;
            bool isNotLanded = !strategy.actor.isLanded;
            bool hasScheduledOrder1 = orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed == true;
            bool hasScheduledOrder2 = orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpDown) && orderPool.scheduledOrder.couldBeUsed == true;
            
            isWaiting = isNotLanded || hasScheduledOrder1 || hasScheduledOrder2;

            return isWaiting;
        }
    }
	
	protected override void DoActivate()
	{
		// Caps horizontal speed at airForwardVelocity. For example, 8 becomes 5 when the cap is 5.
		// Mathf.Min leaves a value already below the cap, including a negative one, unchanged.
		strategy.actor.curVelocityX = Mathf.Min(strategy.actor.curVelocityX, strategy.actor.airForwardVelocity);
		
		// If the actor is grounded with no usable jump order, no state is switched and the mode
		// stays in its initial state. If a jump is ordered but blocked by the movement mask, the
		// order is ended and the mode is deactivated at once.
		if (strategy.actor.isLanded)
		{
			if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpUp) && orderPool.scheduledOrder.couldBeUsed)
			{
				if (actor.movementMask.couldJumpUp)
				{
					SwitchToState(StateType.JumpUp);
				}
				else
				{
					orderPool.scheduledOrder.TryEnd();
					strategy.DeactivateMode(this);
				}
			}
			else if (orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.JumpDown) && orderPool.scheduledOrder.couldBeUsed)
			{
				if (actor.movementMask.couldJumpDown)
				{
					if (strategy.actor.aspectEnviron.couldPierce)
					{
						SwitchToState(StateType.JumpDown);
					}
					else
					{
						SwitchToState(StateType.Crouch);
					}
				}
				else
				{
					orderPool.scheduledOrder.TryEnd();
					strategy.DeactivateMode(this);
				}
			}
			else
			{
				/*---do-nothing---*/;
			}
		}
		else
		{
			SwitchToState(StateType.Falling);
		}
	}
	
	protected override void DoDeactivate()
	{
		// This guard keeps the mode from switching into Inactive when it is already in that state.
		if (curStateType != StateType.Inactive)
		{
			SwitchToState(StateType.Inactive);
		}
	}
	
	protected override void DoActiveUpdate()
	{
		// A move order sets full air speed in every state except Crouch, but it sets facing in all
		// of them. When there is no move order, a scheduled Dash order sets the facing instead.
		if (actor.movementMask.couldMove)
		{
			ZGDfiOrder orderMove = strategy.orderPool.orderMove;
			if (orderMove != null && curState.type != StateType.Crouch)
			{
				strategy.actor.curVelocityX = strategy.actor.airForwardVelocity;
			}

			if (orderMove != null)
			{
				ZDirHoriz dirHoriz = orderMove.contextAsMove.dirHoriz;

                strategy.actor.direction = dirHoriz;
			}
			else if (strategy.orderPool.ContainsScheduledOrder(ZGDfiOrder.Type.Dash))
			{
				ZDirHoriz dirHoriz = strategy.orderPool.scheduledOrder.contextAsDash.dirHoriz;

                strategy.actor.direction = dirHoriz;
			}
		}
		else
		{
			// When movement is blocked, horizontal speed is cleared and any move order is ended.
			actor.curVelocityX = 0.0f;
			
			if (orderPool.orderMove != null)
			{
				orderPool.orderMove.TryEnd();
			}
		}

		// The current state updates last, so its checks see the velocity and direction set above
		// in this same frame.
		curState.Update();
	}
	
	public float lastDoubleJumpFlightTime
	{
		get { return  _lastDoubleJumpFlightTime; }
		set { _lastDoubleJumpFlightTime = value; }
	}
	
	public bool couldDoubleJump
	{
		// Uses a strict greater-than. For example, if 3.2 was saved at the double jump and
		// lastFlightTime is still 3.2, 3.2 > 3.2 is false, so no second double jump is allowed
		// until lastFlightTime rises.
		get { return strategy.actor.aspectEnviron.lastFlightTime > _lastDoubleJumpFlightTime; }
	}
}

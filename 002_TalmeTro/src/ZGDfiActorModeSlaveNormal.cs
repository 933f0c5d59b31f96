/*
 * Default mode of a slave actor. It always reports waiting, so the strategy falls back to it
 * whenever no higher-priority mode is active. While active, its Active state consumes orders from
 * the pool each update. A Pvd order moves the actor toward a reported world position and velocity,
 * an action order starts an animation, and a die order raises the death event. The state then
 * toggles piercing. Pvd and action orders tagged with a master mode in the ignore list, which
 * holds only Hitted, do not drive movement or animation.
 */
using UnityEngine;
using System;
using FF.Utility;

public class ZGDfiActorModeSlaveNormal : ZGDfiActorModeSlave<ZGDfiActorModeSlaveNormal.StateType> {
	//--------------------------------------------------	
	public enum StateType {
		Inactive,
		Active,
	}
    //--------------------------------------------------	
	public ZGDfiActorModeSlaveNormal(ZGDfiActorStrategySlave.ModeType type, int priority, ZGDfiActorStrategySlave strategy)
		:base(type, priority, strategy) {
		foreach (StateType t in Enum.GetValues(typeof(StateType))) {
			var state = NormalState.CreateState(t, this);
			AddState(state);
		}
		
		SetupInitialState(StateType.Inactive);
	}
	//==================================================	
	public override bool isWaitingForActivation {
		get {
			// Because this is always true, the mode is picked up by ActivateInitialMode, or by
			// DeactivateMode whenever no higher-priority waiting mode comes before it in the list.
			return true;
		}
	}
	//--------------------------------------------------	
	protected override void DoActivate () {
		SwitchToState(StateType.Active);
	}
	//--------------------------------------------------	
	protected override void DoDeactivate () {
		// Unlike the hitted mode, this switches without checking the current state.
		SwitchToState(StateType.Inactive);
	}
    //--------------------------------------------------	
    protected override void DoActiveUpdate() {
        curState.Update();
    }
	//==================================================	
	private class NormalState : ModeState<ZGDfiActorModeSlaveNormal> {
		public NormalState(StateType type, ZGDfiActorModeSlaveNormal owner)
			:base(type, owner) {
		}
		
		/// <summary>
		/// Only Inactive and Active exist; Inactive is a plain NormalState that does nothing.
		/// </summary>
		public static NormalState CreateState(StateType type, ZGDfiActorModeSlaveNormal owner) {
			NormalState state = null;
			switch (type) {
				case StateType.Inactive: 
					state = new NormalState(type, owner);
					break;
				case StateType.Active: 
					state = new ActiveState(type, owner);
					break;
			}
			return state;
		}
	}
	//==================================================	
	private class ActiveState : NormalState {
		//------------------------------------------------		
		private const string _actionNameRun = "land_run";
		private const string _actionNameStand = "land_stand";
		//------------------------------------------------		
		private float _lastPvdTime;
		//------------------------------------------------		
		public ActiveState(StateType type, ZGDfiActorModeSlaveNormal owner)
			:base(type, owner) {
		}
		//------------------------------------------------		
		private static ZGDfiActorStrategyMaster.ModeType[] _ignoreMasterModes = {
			ZGDfiActorStrategyMaster.ModeType.Hitted,
		};
		protected override void DoUpdate ()
		{
			if (orderPool.orderPvd != null && orderPool.orderPvd.couldBeUsed) {
				// The order is consumed even when its mode is ignored, and revicePosition is
				// copied in either case.
				orderPool.orderPvd.Use();
				var contextPvd = orderPool.orderPvd.contextAsPvd;
				
				actor.revicePosition = contextPvd.positionRevice;

                var couldPvd = !ShouldIgnoreMode(contextPvd.modeType);
                if ( couldPvd ) {
					actor.direction = contextPvd.direction;
					// This is the world-space gap from the actor to the reported position;
					// positive X means the report is further along X.
					var offsetVector = contextPvd.positionInWorld - actor.transform.position;
					var actorPosition = actor.transform.position;
					actor.curVelocityX = contextPvd.velocity.x;
					
					// Beyond the blink threshold the actor snaps to the reported X. Between the
					// chase and blink thresholds, and only when the reported X velocity is not
					// zero, extra velocity is added to close the gap. Below the chase threshold
					// only the reported velocity is used.
					var isBlink = Mathf.Abs(offsetVector.x) > TalmeTro.ZConst.syncActorOffsetBlinkX;
					var isChase = Mathf.Abs(offsetVector.x) > TalmeTro.ZConst.syncActorOffsetChaseX && contextPvd.velocity.x != 0;
					if (isBlink) {
						actorPosition.x = contextPvd.positionInWorld.x;
					} else if (isChase) {
						// The chase speed is the gap beyond the chase threshold divided by the
						// time since the last Pvd order, then clamped. For example, gap 3,
						// threshold 1 and 0.5 s give 4. An elapsed time of zero gives Infinity,
						// which Clamp turns into the maximum.
						var timeElapsed = Time.time - _lastPvdTime;
						var offsetChase = Mathf.Abs( offsetVector.x ) - TalmeTro.ZConst.syncActorOffsetChaseX;
						var chaseVelocity = Mathf.Abs(offsetChase/timeElapsed);

						chaseVelocity = Mathf.Clamp(chaseVelocity, TalmeTro.ZConst.syncActorChaseVelocityMin, TalmeTro.ZConst.syncActorChaseVelocityMax);

						// The sign comes from the offset passed through TransformDirection;
						// Mathf.Sign returns 1 for zero.
						var localSign = Mathf.Sign( actor.transform.TransformDirection(offsetVector).x );
						var chaseX = chaseVelocity * localSign;
						
						// The chase speed is added on top of the reported X velocity rather than
						// replacing it.
						actor.curVelocityX += chaseX;
                    }
					
					// A large Y gap snaps the whole position, X included, to the reported point.
					var isBlinkY = Mathf.Abs(offsetVector.y) > TalmeTro.ZConst.syncActorOffsetBlinkY;
					if (isBlinkY) {
						actorPosition = contextPvd.positionInWorld;
                    }
					// Vertical velocity is copied only when the report is airborne or a Y snap
					// happened; otherwise the actor keeps its own Y velocity.
					if (!contextPvd.isLanded || isBlinkY) {
						actor.curVelocityY = contextPvd.velocity.y;
                    }
					// The position is written once, after all snapping decisions.
					actor.transform.position = actorPosition;
                }
				// The timestamp is updated even when the order's mode is ignored, so the next
				// chase measures from this order.
				_lastPvdTime = Time.time;
			}
			
			//2. 执行动作
			if (orderPool.orderAction != null && orderPool.orderAction.couldBeUsed) {
				orderPool.orderAction.Use();
				var contextAction = orderPool.orderAction.contextAsAction;
				var modeType = contextAction.modeType;
				var actionName = contextAction.actionName;
				
                // Action orders use the same ignore list, so actions sent for the Hitted master
                // mode are consumed without playing.
                var couldAction = !ShouldIgnoreMode(modeType);
				if ( couldAction ) {
					actor.aspectAction.BeginActionSync(actionName);
				}
			}
			
			//3. 执行验尸……
			if (orderPool.orderDie != null && orderPool.orderDie.couldBeUsed) {
				// The die order is cancelled rather than used, then the death event is raised with
				// the killer and the dead-zone flag from its context.
				orderPool.orderDie.Cancel();
				ZGDfiEventDispatcher.sharedInstance.eventActorDie.Invoke(actor, orderPool.orderDie.contextAsDie.killerActor, orderPool.orderDie.contextAsDie.isByDeadZone);
			}

			//4. 设置转换……
			if (actor.aspectEnviron.isPiercingEnabled) {
				actor.aspectEnviron.TrySetPiercing(false);
			} else {
				if (actor.isLanded && actor.curVelocityY < 0) {
					actor.aspectEnviron.TrySetPiercing(true);
				}
			}
		}
		//------------------------------------------------		
		private bool ShouldIgnoreMode(ZGDfiActorStrategyMaster.ModeType modeType) {
			var result = false;
			// This is a linear scan of the ignore list; the first match ends the loop.
			foreach (var ignoreModeType in _ignoreMasterModes) {
				if (ignoreModeType == modeType) {
					result = true;
					break;
				}
			}
			return result;
		}
	}
	//==================================================	
}

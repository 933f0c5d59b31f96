/*
 * Base class for an actor's behaviour modes: each mode is a state machine over TEnumState that its
 * strategy switches on and off by priority. Each frame, Update asks the strategy to activate the
 * mode when three things hold: the mode is inactive, the subclass reports it is waiting, and the
 * strategy agrees. While the mode is active, Update runs the DoActiveUpdate hook. Activate and
 * Deactivate set the flag before calling the DoActivate and DoDeactivate hooks, so those hooks
 * already see the new value. Nested ModeState gives states the owner's strategy, order pool and
 * actor. StatePlayAction ties a state to one action that starts on entry and ends on exit.
 */
using UnityEngine;
using System;
using FF.Utility;

public abstract class ZGDfiActorMode<TEnumState, TEnumMode> : JalriNor.Skeleton.ZStateful<TEnumState>, IComparable, ZGDfiIActorMode<TEnumMode>
	where TEnumState : struct, IComparable
	where TEnumMode : struct, IComparable {
    //--------------------------------------------------	
    private TEnumMode _type;
    private int _priority;
    private ZGDfiActorStrategy<TEnumMode> _strategy;
    private bool _isActivated;
    //--------------------------------------------------	
	public ZGDfiActorMode(TEnumMode type, int priority, ZGDfiActorStrategy<TEnumMode> strategy) {
		_type = type;
		_priority = priority;
		_strategy = strategy;
	}
	//==================================================	
	public override string ToString ()
	{
		return string.Format ("ZGDfiActorMode (type={0}, state={1})", _type, curState);
	}
	//==================================================	
    public TEnumMode type {
		get { return _type; }
	}
	//--------------------------------------------------	
    public int priority {
		get { return _priority; }
		// The setter only stores the value. The strategy's mode list, sorted once by
		// OrderModesByPriority, is not re-sorted by it, but CouldActivateMode and CompareTo read
		// the current value.
		set { _priority = value; }
	}
    //--------------------------------------------------	
	public ZGDfiActorStrategy<TEnumMode> strategy {
		get { return _strategy; }
	}
	//--------------------------------------------------	
	public bool isActivated {
		get { return _isActivated; }
	}
	//--------------------------------------------------	
	public ZGDfiOrderPool orderPool {
		get {
			// Both orderPool and actor are reached through the strategy given to the constructor,
			// so they work only when that strategy is not null.
			return this.strategy.orderPool;
		}
	}
	//--------------------------------------------------	
	public ZGDfiActor actor {
		get {
			return this.strategy.actor;
		}
	}
	//==================================================	
    protected virtual void DoActivate () {}
	//--------------------------------------------------	
    protected virtual void DoDeactivate () {}
    //--------------------------------------------------	
	protected virtual void DoActiveUpdate () {}
    //--------------------------------------------------	
	public virtual bool isWaitingForActivation {
		get { return false; }
	}
	//==================================================	
    public virtual void Activate () {
        _isActivated = true;
        DoActivate();
    }
	//--------------------------------------------------	
    public virtual void Deactivate () {
        _isActivated = false;
        DoDeactivate();
    }
    //--------------------------------------------------	
	public virtual void Update () {
		// The checks run left to right, so the strategy is consulted only for an inactive mode
		// that reports pending input. ActivateMode deactivates any previously active mode before
		// this one's DoActivate runs.
		if (!isActivated && isWaitingForActivation && strategy.CouldActivateMode(this)) {
			strategy.ActivateMode(this);
		}
		// isActivated is read again after the possible activation, so a mode activated in this
		// call also gets its first DoActiveUpdate in the same call.
		if (isActivated) {
            DoActiveUpdate();
		}
	}
    //--------------------------------------------------	
	public int CompareTo (object source)
	{
		// The argument is cast to the mode interface, so any other type throws
		// InvalidCastException, and null throws when priority is read. For example, priority 2
		// against priority 1 gives a positive result, and equal priorities give 0.
		var result = _priority.CompareTo( ( ( ZGDfiIActorMode<TEnumMode> ) source ).priority );
		return result;
	}
	//==================================================	
    protected abstract class ModeState<TOwner> : JalriNor.Skeleton.ZState<TEnumState, TOwner>
        where TOwner : ZGDfiActorMode<TEnumState, TEnumMode> {
        public ModeState(TEnumState type, TOwner owner)
            : base(type, owner) {
        }
		//----------------------------------------------	
		public override string ToString () {
			return string.Format("ModeState (type={0})", type);
		}

		protected ZGDfiActorStrategy<TEnumMode> strategy {
			get {
				return owner.strategy;
			}
		}
		//----------------------------------------------
		protected ZGDfiOrderPool orderPool {
			get { 
				return owner.orderPool;
			}
		}
		//----------------------------------------------
		protected ZGDfiActor actor {
			get { 
				return this.strategy.actor;
			}
		}
    //--------------------------------------------------		
		protected void DeactivateOwner() {
			// This goes through the strategy rather than calling Deactivate directly, so the
			// strategy clears or replaces its active mode. The strategy does nothing if the owner
			// is not the active mode.
			this.strategy.DeactivateMode(owner);
		}
	}
	//==================================================	
	protected class StatePlayAction<TOwner> : ModeState<TOwner> where TOwner : ZGDfiActorMode<TEnumState, TEnumMode> {
		//------------------------------------------------		
		private string _actionName;
		private ZGDfiAction _curAction;
		
		public StatePlayAction(TEnumState type, TOwner owner, string actionName) :base(type, owner) {
			_actionName = actionName;
		}
		//------------------------------------------------		
		public override void Begin ()
		{
			// The started action is kept before base.Begin runs, so End and Update can test
			// isBegun on it.
			_curAction = aspectAction.BeginActionSync(_actionName);

			base.Begin();
		}
		//------------------------------------------------		
		public override void End() {
			// Only an action that is still running is ended here; one that has already finished is
			// left alone. The reference is then dropped.
			if (_curAction.isBegun) {
				_curAction.End();
			}
			_curAction = null;
			
			base.End();
		}
		//------------------------------------------------		
		public override void Update() {
			// Once the action has stopped, DoUpdatePostActionEnd runs instead of DoUpdate.
			// Subclasses use it to move to a next state or to give up the mode.
			if (!_curAction.isBegun) {
				DoUpdatePostActionEnd();
			} else {
				DoUpdate();
			}
		}
		//------------------------------------------------		
		protected ZGDfiAction curAction {
			get {
				return _curAction;
			}
			set {
				_curAction = value;
			}
		}
		//------------------------------------------------		
		protected string actionName {
			get {
				return _actionName;
			}
			set {
				_actionName = value;
			}
		}
		//------------------------------------------------		
		protected ZGDfiAspectAction aspectAction {
			get {
				return strategy.actor.aspectAction;
			}
		}
		//------------------------------------------------		
		protected virtual void DoUpdatePostActionEnd() {
		}
		//------------------------------------------------		
	}
	//==================================================	
}

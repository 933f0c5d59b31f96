/*
 * Owns an actor's modes and decides which one is active. Subclass constructors add the modes and
 * sort them by descending priority. Update then ticks each mode in list order, and a mode can
 * claim control through CouldActivateMode and ActivateMode. ActivateMode deactivates any previous
 * active mode before activating the new one. DeactivateMode on the active mode hands over to the
 * first waiting mode in list order. Modes reach the actor, order pool and permissions through this
 * object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JalriNor;

public abstract class ZGDfiActorStrategy<TEnumMode> : ZGDfiIActorStrategy where TEnumMode : struct, IComparable {
    //--------------------------------------------------	
    private ZGDfiActor _actor;
    /// <summary>
    /// The enum's value count is used only as the list's initial capacity.
    /// </summary>
    private List<ZGDfiIActorMode<TEnumMode>> _modes = new List<ZGDfiIActorMode<TEnumMode>>((int) ZEnum.Count(typeof(TEnumMode)));
    private ZGDfiIActorMode<TEnumMode> _activeMode;
	private ZGDfiActorStrategyPermitions _permitions;
	//--------------------------------------------------	
	public abstract bool CouldAttachImpact (ZGDfiImpactState impact);
	//--------------------------------------------------	
    public ZGDfiActorStrategy (ZGDfiActor actor, ZGDfiActorStrategyPermitions permitions) {
        _actor = actor;
		_permitions = permitions;
    }
    //--------------------------------------------------	
	public ZGDfiActor actor {
		get { return _actor; }
	}
	//--------------------------------------------------	
	public ZGDfiOrderPool orderPool {
		get { 
			return _actor.orderPool;
		}
	}
	//--------------------------------------------------	
	public ZGDfiAspectAction aspectAction {
		get { 
			return _actor.aspectAction;
		}
	}
	//--------------------------------------------------	
	public ZGDfiIActorMode<TEnumMode> activeMode {
		get {
			return _activeMode;
		}
	}
	//--------------------------------------------------	
    public bool CouldActivateMode (ZGDfiIActorMode<TEnumMode> mode) {
        var result = false;
        if (_activeMode == null) {
            result = true;
        } else if (mode.priority.CompareTo(activeMode.priority) > 0) {
            result = true;
        }
        return result;
    }
    //--------------------------------------------------	
    public void ActivateMode (ZGDfiIActorMode<TEnumMode> mode) {
        if (_activeMode != null) {
            // The old mode's DoDeactivate runs before the new mode's DoActivate. A null mode
            // throws when Activate is called on it.
            _activeMode.Deactivate();
        }
        _activeMode = mode;
        _activeMode.Activate();
    }
    //--------------------------------------------------	
    public void DeactivateMode (ZGDfiIActorMode<TEnumMode> mode) {
        // Deactivates the given mode only if it is the active one, then activates the highest
        // priority waiting mode, if any.
        if (_activeMode == null || _activeMode != mode) {
            return;
        }
        _activeMode.Deactivate();
        // The search runs after Deactivate, so it sees any waiting flags changed there. The mode
        // just deactivated can be picked again if it is still waiting.
        _activeMode = FindHighestPriorityWaitingMode();
        if (_activeMode != null) {
            _activeMode.Activate();
        }
    }
    //--------------------------------------------------	
    protected void AddMode (ZGDfiIActorMode<TEnumMode> mode) {
        _modes.Add(mode);
    }
    //--------------------------------------------------	
	protected void OrderModesByPriority() {
		// Highest priority first; modes of equal priority keep the order they were added in, so the master's AttackDash comes before its Attack.
		_modes = _modes.OrderByDescending(mode => mode.priority).ToList();
	}
	//--------------------------------------------------	
	protected virtual void DoUpdate() {
	}
	//==================================================	
    private ZGDfiIActorMode<TEnumMode> FindHighestPriorityWaitingMode() {
        ZGDfiIActorMode<TEnumMode> result = null;
        // This returns the first waiting mode in list order, which is the highest priority only
        // after OrderModesByPriority has run.
        foreach (var mode in _modes) {
            if (mode.isWaitingForActivation) {
                result = mode;
                break;
            }
        }
        return result;
    }
	//--------------------------------------------------	
	public ZGDfiActorStrategyPermitions permitions {
		get { return _permitions; }
	}
	//--------------------------------------------------	
	public void ActivateInitialMode() {
		// This must run after the modes are added. If no mode is waiting, null reaches
		// ActivateMode and Activate throws.
		var mode = FindHighestPriorityWaitingMode();
		ActivateMode(mode);
	}
    //--------------------------------------------------	
	public void Update () {
        // Modes earlier in the list update first, so a higher-priority mode that activates here
        // makes later modes fail CouldActivateMode in the same frame.
        foreach (var mode in _modes) {
            mode.Update();
        }
		DoUpdate();
	}
}
//==================================================	
[Serializable()]
public class ZGDfiActorStrategyPermitions {
	/// <summary>
	/// Serializable lets Unity store these public flags with the object that holds them.
	/// </summary>
	public bool shouldAddRage;
	public bool couldHitOtherActors;
	public bool shouldApplyHit;
	public bool couldApplyBonus;
	public bool coulHandleBullet;
}

/*
 * Mission counter that completes once the profile records every attack kind as used. The base
 * class activates it at each unlocked match start, because ShouldActivate always returns true.
 * While it is active, the simple, smash, dash and ultimate handlers collect the distinct kinds
 * used by the local player in _attacksUsed. When a menu screen starts, the collected kinds are
 * merged into the profile and the mission takes 1 if IsAttacksUsedAll is true, or 0 otherwise. The
 * counter then deactivates, which clears the list until the next match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Use all Attacks
/// </summary>
internal class ZGDfiMissionCounterAttackUseAll : ZGDfiMissionCounterGpBase
{
    /// <summary>
    /// Identifiers stored in the profile for each attack kind; the dash handler passes
    /// _attacksDash.
    /// </summary>
    private const string _attackSimple = "simple";
    private const string _attackSmash = "smash";
    private const string _attacksDash = "dash";
    private const string _attacksUltimate = "ultimate";
    /// <summary>
    /// Holds this match's kinds without duplicates; Reset replaces it on every activation and
    /// deactivation.
    /// </summary>
    private List<string> _attacksUsed = new List<string>();

    /// <summary>
    /// Passes an empty medium list to the base; this class's ShouldActivate ignores medium types,
    /// so every match counts.
    /// </summary>
    public ZGDfiMissionCounterAttackUseAll(ZGDfiMissionModeBase missionMode) :
        base(missionMode, new List<ZMediumType>())
    {
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        // Hooks the base class's match start event so the counter is activated for each match.
        RegisterMatchStart();

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart += OnMenuScreenStart;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple += OnActorAttackSimple;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash += OnActorAttackSmash;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDash += OnActorDash;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate += OnActorAttackUltimate;
    }

    protected override void DoEnd()
    {
        UnregisterMatchStart();

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart -= OnMenuScreenStart;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple -= OnActorAttackSimple;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash -= OnActorAttackSmash;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDash -= OnActorDash;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate -= OnActorAttackUltimate;
    }
    #endregion

    #region ZGDfiMissionActionGpBase

    protected override void Reset()
    {
        _attacksUsed = new List<string>();
    }

    protected override bool ShouldActivate(ZGpConfig gpConfig)
    {
        return true;
    }

    private int GetCounter()
    {
        return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsAttacksUsedAll()
            ? 1 : 0;
    }
    #endregion

    #region Events
    private void OnMenuScreenStart(ZGDfiMenuScreenType screenType)
    {
        if (this.isLocked)
        {
            return;
        }

        if (this.isActive)
        {
            // Only kinds missing from the profile are added, so kinds repeated across matches are
            // stored once.
            foreach(string attackUsed in _attacksUsed)
            {
                if (!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsAttackUsed(attackUsed))
                {
                    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddAttackUsed(attackUsed);
                }
            }

            int counter = GetCounter();

            // Takes 0 or 1, and the value reflects the whole profile, not just this match.
            this.missionMode.TakeCounter(counter);
            // Deactivation clears _attacksUsed, so a later menu screen with no new match in
            // between does nothing.
            Deactivate();
        }
    }

    private void OnActorAttackSimple(ZGDfiActor actor)
    {
        if (this.isLocked)
        {
            return;
        }

        DoOnActorAttack(actor, _attackSimple);
    }
    private void OnActorAttackSmash(ZGDfiActor actor)
    {
        if (this.isLocked)
        {
            return;
        }

        DoOnActorAttack(actor, _attackSmash);
    }
    private void OnActorDash(ZGDfiActor actor)
    {
        if (this.isLocked)
        {
            return;
        }

        DoOnActorAttack(actor, _attacksDash);
    }
    private void OnActorAttackUltimate(ZGDfiActor actor)
    {
        if (this.isLocked)
        {
            return;
        }

        DoOnActorAttack(actor, _attacksUltimate);
    }

    private void DoOnActorAttack(ZGDfiActor actor, string attackType)
    {
        if (isActive)
        {
            ZGDfiGpModuleStaff module = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();

            // Only the local player's attacks count; attacks by other actors are ignored.
            if (module.GetIsPlayerLocal(actor.player))
            {
                if (!_attacksUsed.Contains(attackType))
                {
                    _attacksUsed.Add(attackType);
                }
            }
        }
    }
    #endregion
}

/*
 * Mission counter for kills of a given character type. The base class activates it at a match
 * start when the match's medium type is in the list and the mode is free-for-all. During the
 * match, each death of a victim of that type killed by the local player adds to
 * _characterKillCount. At match end the count, capped by GetCounterDelta, is taken and the counter
 * deactivates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Kill a given character type
/// </summary>
internal class ZGDfiMissionCounterKillCharacter : ZGDfiMissionCounterGpBase
{
    private readonly ZCharacterType _characterType;
    /// <summary>
    /// Per-match count that Reset sets to zero on every activation and deactivation.
    /// </summary>
    private int _characterKillCount;

    public ZGDfiMissionCounterKillCharacter(ZGDfiMissionModeBase missionMode, List<ZMediumType> mediumTypes, ZCharacterType characterType) :
        base(missionMode, mediumTypes)
    {
        _characterType = characterType;
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        RegisterMatchStart();

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie += OnActorDie;
    }

    protected override void DoEnd()
    {
        UnregisterMatchStart();

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie -= OnActorDie;
    }
    #endregion

    #region ZGDfiMissionActionGpBase
    protected override void Reset()
    {
        _characterKillCount = 0;
    }

    protected override bool ShouldActivate(ZGpConfig gpConfig)
    {
        return this.mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == ZGpModeType.Ffa;
    }
    #endregion

    #region Events
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }

        if (isActive)
        {
            // Example: 4 kills with reqCounter 5 and curCounter 3 take min(4, 2) = 2.
            int validValue = GetCounterDelta(_characterKillCount);
            this.missionMode.TakeCounter(validValue);
            // Deactivating resets the count, and kills while inactive are ignored until the next
            // qualifying match starts.
            Deactivate();
        }
    }

    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }

        if (isActive)
        {
            ZGDfiGpModuleStaff module = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();

            // Check to consider only kills done and not land suicides
            if (actorKiller != null && module.GetIsPlayerLocal(actorKiller.player))
            {
                ZCharacterType characterTypeVictim = actorVictim.player.characterType;
                // The victim's type is read from its player, and kills of any other type are
                // ignored.
                if (_characterType == characterTypeVictim)
                {
                    _characterKillCount++;
                }
            }

        }
    }
    #endregion
}

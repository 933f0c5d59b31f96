/*
 * Mission counter that completes once the profile records every boost as used. At each unlocked
 * match end, if the match's medium type is in the configured list and the mode is free-for-all,
 * the boost on the local player's slot is added to the profile's used boosts. The counter then
 * takes 1 if IsBoostsAllUsed is true, or 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Use all boost
/// </summary>
internal class ZGDfiMissionCounterBoostUseAll : ZGDfiMissionCounterBase
{
    private readonly List<ZMediumType> _mediumTypes = new List<ZMediumType>();

    public ZGDfiMissionCounterBoostUseAll(ZGDfiMissionModeBase missionMode, List<ZMediumType> mediumTypes) :
        base(missionMode)
    {
        // Replaces the field's empty initial list with the caller's list; GetCounter calls
        // Contains on it, so it must not be null.
        _mediumTypes = mediumTypes;
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
    }

    protected override void DoEnd()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd -= OnMatchEnd;
    }
    #endregion

    #region Events
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        int gpCounter = GetCounter(egContext);
        missionMode.TakeCounter(gpCounter);
    }

    private int GetCounter(ZGDfiEgContext egContext)
    {
        int counter = 0;
        if (_mediumTypes.Contains(egContext.gpConfig.mediumType))
        {
            if (egContext.gpConfig.modeType == ZGpModeType.Ffa)
            {
                ZGpConfig.FfaDef modeFfa = (ZGpConfig.FfaDef)egContext.gpConfig.modeDef;

                // ZGDfiEgUtility returns an outcome only for free-for-all contexts and may return
                // null, which skips the boost lookup.
                ZGDfiEgContext.PlayerOutcome playerOutcome = ZGDfiEgUtility.GetSelfOutcome(egContext);

                if (playerOutcome != null)
                {
                    int slotIndex = playerOutcome.slotIndex;
                    string boost = modeFfa.GetSlot(slotIndex).boost;

                    if (boost != null)
                    {
                        if (!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsBoostUsed(boost))
                        {
                            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddBoostUsed(boost);
                        }
                    }
                }
            }
        }

        // This check sits outside the medium and mode tests, so once all boosts are recorded,
        // every later match end takes 1.
        if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsBoostsAllUsed())
        {
            counter = 1;
        }

        return counter;
    }
    #endregion
}

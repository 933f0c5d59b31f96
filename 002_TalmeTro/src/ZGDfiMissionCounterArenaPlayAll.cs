/*
 * Mission counter that advances each time the player completes another full round of every arena.
 * At each unlocked free-for-all match end it increments the profile's "counter_arenas_played"
 * entry for that match's arena. It then reads the smallest count across all ZArenaNum values and
 * takes the rise of that minimum above the mission's current counter.
 */
using System;
using System.Linq;
using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.Skeleton;
using FF.Utility;

/// <summary>
/// Mission Counter - Play all arenas
/// </summary>
internal class ZGDfiMissionCounterArenaPlayAll : ZGDfiMissionCounterBase
{
    public ZGDfiMissionCounterArenaPlayAll(ZGDfiMissionModeBase missionMode) :
        base(missionMode)
    {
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
        if (this.isLocked)
        {
            return;
        }

        if (egContext.gpConfig.modeType == ZGpModeType.Ffa)
        {
            ZGpConfig.FfaDef modeFfa = (ZGpConfig.FfaDef)egContext.gpConfig.modeDef;

            int minArenasPlayed = GetMinAllArenasPlayedTimes();
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IncArenaCounter("counter_arenas_played", modeFfa.arenaNum.ToEnumId());
            int newMinArenasPlayed = GetMinAllArenasPlayedTimes();

            // Example: counts 3,3,2 with curCounter 2. Playing the third arena raises the minimum
            // to 3, so delta is GetCounterDelta(1), capped at reqCounter - curCounter. Playing an
            // arena already at 3 leaves the minimum at 2, and nothing is taken.
            if (newMinArenasPlayed > missionMode.curCounter)
            {
                int delta = GetCounterDelta(newMinArenasPlayed - missionMode.curCounter);

                missionMode.TakeCounter(delta);
            }
        }
    }

    private static int GetMinAllArenasPlayedTimes()
    {
        // Starts at int.MaxValue so the first arena's count always replaces it.
        int minArenasPlayed = int.MaxValue;
        foreach (ZArenaNum arena in Enum.GetValues(typeof(ZArenaNum)))
        {
            int arenasPlayed = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetArenaCounter("counter_arenas_played", arena.ToEnumId());
            minArenasPlayed = Math.Min(minArenasPlayed, arenasPlayed);
        }
        return minArenasPlayed;
    }
    #endregion
}

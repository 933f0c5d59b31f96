/*
 * Mission counter that follows the friend count reported by the dispatcher and takes only its
 * growth beyond the mission's current counter.
 */
using System;
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Add a given friends
/// </summary>
internal class ZGDfiMissionCounterFriendAdd : ZGDfiMissionCounterBase
{
    public ZGDfiMissionCounterFriendAdd(ZGDfiMissionModeBase missionMode) :
        base(missionMode)
    {
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendCountChange += OnFriendCountChange;
    }

    protected override void DoEnd()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendCountChange -= OnFriendCountChange;
    }
    #endregion

    #region Events
    private void OnFriendCountChange(int friendCount)
    {
        if (isLocked)
        {
            return;
        }

        // Example: friendCount 5, curCounter 2 and reqCounter 3 give count 3 and delta min(3, 1) =
        // 1. A friend count below curCounter gives 0.
        int count = Math.Max(0, friendCount - missionMode.curCounter);
        int delta = GetCounterDelta(count);
        missionMode.TakeCounter(delta);
    }
    #endregion
}

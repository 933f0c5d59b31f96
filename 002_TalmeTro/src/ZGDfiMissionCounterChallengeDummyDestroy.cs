/*
 * Mission counter that takes 1 for each practice dummy killed, as reported by the dispatcher,
 * while the mission is neither complete nor closed.
 */
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Destroy a given number of practice dummies
/// </summary>
internal class ZGDfiMissionCounterChallengeDummyDestroy : ZGDfiMissionCounterBase
{
    public ZGDfiMissionCounterChallengeDummyDestroy(ZGDfiMissionModeBase missionMode) :
        base(missionMode)
    {
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDummyKilled += OnDummyKilled;
    }

    protected override void DoEnd()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDummyKilled -= OnDummyKilled;
    }

    #endregion

    #region Events
    private void OnDummyKilled()
    {
        if (isLocked)
        {
            return;
        }
        // Takes a fixed 1 without passing through GetCounterDelta, unlike the counters that clamp
        // their delta.
        missionMode.TakeCounter(1);
    }
    #endregion
}

/*
 * Mission counter that takes 1 each time the dispatcher reports a completed free premium pack,
 * while the mission is neither complete nor closed.
 */
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Get a free coin pack
/// </summary>
internal class ZGDfiMissionCounterGetFreeCoinPack : ZGDfiMissionCounterBase
{
    public ZGDfiMissionCounterGetFreeCoinPack(ZGDfiMissionModeBase missionMode) :
        base(missionMode)
    {
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        // The handler is added with +=, so Begin must be paired with End; a second Begin without
        // End would count each event twice.
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventGetFreePremiumPackComplete += OnGetFreePremiumPackComplete;
    }

    protected override void DoEnd()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventGetFreePremiumPackComplete -= OnGetFreePremiumPackComplete;
    }
    #endregion

    #region Events
    private void OnGetFreePremiumPackComplete()
    {
        if (isLocked)
        {
            return;
        }

        missionMode.TakeCounter(1);
    }
    #endregion
}

/*
 * Mission counter that listens to the Facebook manager's state changes and takes 1 each time the
 * state becomes Connected while the mission is unlocked.
 */
using UnityEngine;
using TalmeTro.Facebook;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Mission Counter - Connect to facebook
/// </summary>
internal class ZGDfiMissionCounterFacebookConnect : ZGDfiMissionCounterBase
{
    public ZGDfiMissionCounterFacebookConnect(ZGDfiMissionModeBase missionMode) :
        base(missionMode)
    {
    }

    #region ZActionBase
    protected override void DoBegin()
    {
        ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.eventFacebookStateChanged += OnFacebookStateChanged;
    }

    protected override void DoEnd()
    {
        ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.eventFacebookStateChanged -= OnFacebookStateChanged;
    }
    #endregion

    #region Events
    private void OnFacebookStateChanged(ZFacebookState facebookState)
    {
        if (isLocked)
        {
            return;
        }

        // Other states are ignored, and every change to Connected counts, so a reconnect takes 1
        // again.
        if (facebookState == ZFacebookState.Connected)
        {
            missionMode.TakeCounter(1);
        }
    }
    #endregion
}

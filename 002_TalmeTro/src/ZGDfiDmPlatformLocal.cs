/*
 * Keeps a platform moving in a loop. DoBegin starts the first move, and each time a move ends, a
 * fiber waits the platform's wait time and then starts the next one.
 */
using System.Collections;

using UnityEngine;

using ZGDfi;
using JalriNor.Global;
using JalriNor.Skeleton;


internal class ZGDfiDmPlatformLocal : ZGDfiDriverModule
{
    #region Fields
    private ZGDfiPlatform _platform;
    #endregion

    #region Constructors/Destructor
    public ZGDfiDmPlatformLocal(ZGDfiDriver driver, ZGDfiPlatform platform)
        : base(driver)
    {
        _platform = platform;
    }
    #endregion

    #region Abstract methods
    protected override void DoBegin()
    {
        _platform.eventMoveEnd += OnPlatformMoveEnd;
        _platform.BeginMove();
    }

    protected override void DoEnd()
    {
        // The pending wait is ended first because _platform is set to null below, and a fiber
        // resuming afterwards would call BeginMove on it.
        ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoDelayedBegin);

        _platform.eventMoveEnd -= OnPlatformMoveEnd;
        _platform.TryEndMove();
        _platform = null;
    }
    #endregion

    #region Properties
    protected ZGDfiPlatform platform { get { return _platform; } }
    #endregion

    #region Event handling
    private void OnPlatformMoveEnd(ZGDfiPlatform platform)
    {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoDelayedBegin, null);
    }
    #endregion

    #region Coroutines
    private IEnumerator CoDelayedBegin(object param)
    {
        yield return new WaitForSeconds(_platform.waitTime);

        _platform.BeginMove();
    }
    #endregion
}

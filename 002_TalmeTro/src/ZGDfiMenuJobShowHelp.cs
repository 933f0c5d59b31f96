/*
 * Shows three help panels in turn, movement, attack and defence, each starting only once the
 * previous one is no longer shown. The completion callback then runs and the job fetches success.
 * A forced fetch tears down the panel currently on screen and still calls the callback.
 */
using System.Collections;
using TalmeTro;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.View;


class ZGDfiMenuJobShowHelp
    : ZJobSimple<ZAnsSimple> {

    public delegate void FuncShowHelpComplete();

    private const int _btnIndex = 0;



    private ZGDfiAlertView _alertView;
    private readonly FuncShowHelpComplete _funcShowHelpComplete;


    public ZGDfiMenuJobShowHelp(FuncShowHelpComplete funcShowHelpComplete) {
        _funcShowHelpComplete = funcShowHelpComplete;
    }


    protected override void DoBegin() {
        // The sequence runs as a fiber on the schedule manager with no parameter.
        ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoShowHelp, null);
    }


    /// <summary>
    /// The panel is hidden only if the job had begun; the callback runs in both cases.
    /// </summary>
    protected override void DoForceFetch(ZAnsSimple ans, ref ZIJob restoringJob) {
        if (isBegun) {
            _alertView.HideAndDestroy();
            _alertView = null;
        }
        _funcShowHelpComplete();
    }


    protected override ZAnsSimple CreateForceFetchAns(bool ansCode) {
        return new ZAnsSimple(ansCode);
    }
    

    /// <summary>
    /// The panel currently shown, or null after a forced fetch.
    /// </summary>
    public ZGDfiAlertView alertView {
        get {
            return _alertView;
        }
    }


    private IEnumerator CoShowHelp(object param) {
        _alertView = ZGDfiAlertView.CreateAndShowHelp(null, ZGDfiHelpType.Movement, 0);
        while (_alertView != null && _alertView.isShown) yield return null;

        _alertView = ZGDfiAlertView.CreateAndShowHelp(null, ZGDfiHelpType.Attack, 0);
        while (_alertView != null && _alertView.isShown) yield return null;

        _alertView = ZGDfiAlertView.CreateAndShowHelp(null, ZGDfiHelpType.Defence, 0);
        while (_alertView != null && _alertView.isShown) yield return null;

        if (_funcShowHelpComplete != null) {
            _funcShowHelpComplete();
        }

        Fetch(new ZAnsSimple(true));
    }

}

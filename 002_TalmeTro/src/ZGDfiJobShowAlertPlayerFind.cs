/*
 * Job that shows the player-find popup and completes with the clicked button index, reusing
 * ZGDfiJobShowAlert.Ans. A force fetch destroys the popup and answers with index -1.
 */
using System.Collections;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;

internal class ZGDfiJobShowAlertPlayerFind : ZJobSimple<ZGDfiJobShowAlert.Ans>
{
    private const int buttonIndexClose = 0;

    public ZGDfiAlertView alertView { get { return _alertView; } }

    private ZGDfiAlertView _alertView;

    protected override void DoBegin()
    {
        // Unity runs a coroutine up to its first yield inside StartCoroutine, so _alertView is
        // already set when DoBegin returns.
        ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }

    protected override void DoForceFetch(ZGDfiJobShowAlert.Ans ans, ref ZIJob restoringJob)
    {
        _alertView.HideAndDestroy();
        _alertView = null;
    }

    protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode)
    {
        return new ZGDfiJobShowAlert.Ans(ansCode, -1);
    }

    private IEnumerator CoDoBegin()
    {
        _alertView = ZGDfiAlertView.CreateAndShowPlayerFind(OnAlertViewButtonClick);
        yield return null;
    }

    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex)
    {
        Fetch(new ZGDfiJobShowAlert.Ans(true, btnIndex));
    }
}

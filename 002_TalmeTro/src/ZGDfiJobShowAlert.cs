/*
 * Job that shows a general alert and completes with the index of the clicked button. DoBegin can
 * first stash the current activity, then creates and shows the alert with this job's click
 * handler. A click fetches an Ans carrying that index. Both DoFetch and DoForceFetch unstash when
 * the job stashed, keeping the pair balanced. A force fetch also destroys the alert and reports
 * index -1.
 */
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;

internal class ZGDfiJobShowAlert : ZJobSimple<ZGDfiJobShowAlert.Ans>
{
    /// <summary>
    /// Answer type that carries the button index. ZGDfiJobShowAlertPlayerFind reuses it.
    /// </summary>
    public class Ans : ZAnsSimple
    {
        private int _btnIndex;

        public Ans(bool isSuccessful, int btnIndex) : base(isSuccessful)
        {
            _btnIndex = btnIndex;
        }

        public int btnIndex { get { return _btnIndex; } }
    }

    public ZGDfiAlertView alertView { get { return _alertView; } }

    private readonly ZGDfiLocalizedString _title;
    private readonly ZGDfiLocalizedString _message;
    private readonly int _indexBtnClose;
    private readonly bool _showBg;
    private readonly ZGDfiLocalizedString[] _btnTitles;
    private readonly bool _stashActivity;
    private ZGDfiAlertView _alertView;

    /// <summary>
    /// Shorthand that passes stashActivity as false, so no activity is stashed.
    /// </summary>
    public ZGDfiJobShowAlert(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int indexBtnClose, bool showBg, params ZGDfiLocalizedString[] btnTitles) : this(title, message, indexBtnClose, showBg, false, btnTitles)
    {
    }

    public ZGDfiJobShowAlert(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int indexBtnClose, bool showBg, bool stashActivity, params ZGDfiLocalizedString[] btnTitles)
    {
        _title = title;
        _message = message;
        _indexBtnClose = indexBtnClose;
        _btnTitles = btnTitles;
        _showBg = showBg;
        _stashActivity = stashActivity;
    }

    protected override void DoBegin()
    {
        if (_stashActivity)
        {
            TalmeTro.ZActivityUtility.StashActivity();
        }

        // The alert view exists from here on; ZGDfiJobTickAlertTimer reads it through alertView.
        _alertView = ZGDfiAlertView.CreateAndShow(_title, _message, ZGDfiAlertView_OnClick, _indexBtnClose, _showBg, _btnTitles);
    }

    /// <summary>
    /// Does not touch the alert view. DoForceFetch, by contrast, destroys it.
    /// </summary>
    protected override void DoFetch(Ans ans)
    {
        if (_stashActivity)
        {
            TalmeTro.ZActivityUtility.UnstashActivity();
        }
    }

    protected override void DoForceFetch(Ans ans, ref ZIJob restoringJob)
    {
        // Clears the reference after destroying the view, so alertView reads null after a force
        // fetch.
        _alertView.HideAndDestroy();
        _alertView = null;

        if (_stashActivity)
        {
            TalmeTro.ZActivityUtility.UnstashActivity();
        }
    }

    protected override Ans CreateForceFetchAns(bool ansCode)
    {
        return new Ans(ansCode, -1);
    }

    private void ZGDfiAlertView_OnClick(ZGDfiAlertView alertView, int btnIndex)
    {
        Fetch(new Ans(true, btnIndex));
    }
}

/*
 * Drives the match rewards screen. Showing it pushes the coin, XP and badge controls and unmutes
 * the coin and XP animations. When the navigation context is true, PerformChargeRewards animates
 * this match's coins and XP, writes them with rating, valor and daily wins into the profile,
 * saves, and schedules a level-up alert. The share button runs a Facebook flow that may first wait
 * for detection or log in, and it grants premium on success. Hiding mutes the controls and hands a
 * synchronize job to the schedule manager before stopping this component's coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Model;

internal class ZGDfiScreenControllerMatchRewards :
    ZGDfiMenuScreenBaseController,
    ZGDfiIButtonDelegate<ZGDfiScreenBtnMatchRewards.BtnType>
{
    /// <summary>
    /// Premium granted for one successful share; the thank-you message shows the same number.
    /// </summary>
    private const int sharePremiumCount = 2;

    #region exports
    public ZGDfiMenuProfileCoinControl profileCoinCountControl;
    public ZGDfiMenuEgmCoinControl egmCoinControl;
    public ZGDfiMenuEgmXpControl egmXpControl;
    public ZGDfiMenuBadgeUpgradeTotalPoints badgeUpgradeTotalPoints;
    public float coinCountAddDelay = 0;
    public float coinCountAddDuration = 2;
    public float xpCountAddDelay = 2;
    public float xpCountAddDuration = 2;
    #endregion

    #region imports
    private Transform _containerFbShare;
    private ZGDfiButton _btnShare;
    /// <summary>
    /// This flag is kept across shows on this instance, so once a share succeeds, the share
    /// container stays hidden when the screen opens again.
    /// </summary>
    private bool _isShared;
    #endregion

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.MatchRewards; }
    }

    public void OnClick(ZGDfiScreenBtnMatchRewards.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiScreenBtnMatchRewards.BtnType.Menu:
                menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
                ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(true);
                break;
            case ZGDfiScreenBtnMatchRewards.BtnType.Upgrade:
                menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Upgrade, true);
                break;
            case ZGDfiScreenBtnMatchRewards.BtnType.Replay:
                menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
                var wMaster = ZGDfiMatchMaster.CreateReplay();
                wMaster.Begin();
                // The replay master is always begun, but it only switches to the pre-game stage
                // while the profile has energy left.
                if (ZGDfiProfileManager.sharedInstance.curProfile.energyCount > 0)
                {
                    wMaster.SwitchToStagePreGameStart();
                }

                ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(false);
                break;
            case ZGDfiScreenBtnMatchRewards.BtnType.Share:
                HandleFbShareRequest();
                break;
        }
    }

    public void OnPress(ZGDfiScreenBtnMatchRewards.BtnType buttonType, bool isPressed)
    {
    }

    protected override void DoStart()
    {
        var trBtnReplay = transform.Find("container_bottom/btn_replay");
        
        _containerFbShare = transform.Find("container_coins/container_facebook_share");
        var trBtnShare = _containerFbShare.Find("btn_share");
        _btnShare = trBtnShare.GetComponent<ZGDfiButton>();
    }

    protected override void DoShow(object context)
    {
        if (ZGDfiAppiraterManager.sharedInstance.appRater.appCanBeRated)
        {
            ZGDfiAppiraterManager.sharedInstance.appRater.appTryRate();
        }

        profileCoinCountControl.Push(coinCountAddDelay, coinCountAddDuration);
        egmCoinControl.Push(coinCountAddDelay, coinCountAddDuration);
        egmCoinControl.isMute = false;
        egmXpControl.Push(xpCountAddDelay, xpCountAddDuration);
        egmXpControl.isMute = false;

        var withChargeRewards = false;
        if (context != null)
        {
            // A non-null context must be a boxed bool or this cast throws; a null context means no
            // rewards are charged.
            withChargeRewards = (bool)context;
        }

        if (withChargeRewards)
        {
            PerformChargeRewards();
        }

        ChangeContainerFbShareState(!_isShared);

        var egContext = ZGDfiEndGameMaster.Find().egContext;
        // The explicit cast throws unless the end-game mode is an FfaDef, and PerformChargeRewards
        // relies on the same cast.
        var modeDef = (ZGDfiEgContext.FfaDef) egContext.modeDef;
        badgeUpgradeTotalPoints.Push(modeDef.selfOutcome.characterType);
    }

    protected override void DoHide()
    {
        egmCoinControl.isMute = true;
        egmXpControl.isMute = true;

        badgeUpgradeTotalPoints.Pop();

        // StartCoroutine runs CoDoHide at once up to its first yield, so the pop, the fiber start
        // and StopAllCoroutines all happen inside DoHide.
        StartCoroutine(CoDoHide());
    }

    private IEnumerator CoDoHide()
    {
        profileCoinCountControl.Pop();
        // The synchronize job is handed to the schedule manager instead of this component's
        // StartCoroutine, ahead of the StopAllCoroutines call below.
        ZScheduleManager.sharedInstance.BeginFiber(CoSynchronize, null);
        // This stops coroutines started on this component, including share flows still in progress
        // and CoDoHide itself, so CoDoHide ends at the yield below.
        StopAllCoroutines();

        yield return null;
    }

    private void PerformChargeRewards()
    {
        var egContext = ZGDfiEndGameMaster.Find().egContext;
        var modeDef = (ZGDfiEgContext.FfaDef) egContext.modeDef;

        var coinCount = modeDef.selfOutcome.deltaCoins;
        if (ZGDfiProfileManager.sharedInstance.curProfile.isDoubleCoin)
        {
            // Only coins are doubled, so 25 becomes 50, and that doubled amount is both animated
            // and added to the profile. XP is used as reported.
            coinCount *= 2;
        }

        var xpCount = modeDef.selfOutcome.deltaXp;
        var characterType = modeDef.selfOutcome.characterType;
        // The level is read before AddXp, so the level-up job receives the level from before this
        // match.
        var prevLevel = ZGDfiProfileManager.sharedInstance.curProfile.GetLevel(characterType);

        egmCoinControl.AddValue(coinCount);
        egmXpControl.AddValue(
            xpCount,
            ZGDfiProfileManager.sharedInstance.curProfile.isBoostingXp,
            modeDef.selfOutcome.isFirstWinOfDay);

        ZGDfiProfileManager.sharedInstance.curProfile.winCountDuringDay = modeDef.selfOutcome.winCountDuringDay;

        ZGDfiProfileManager.sharedInstance.curProfile.AddCoins(coinCount);
        ZGDfiProfileManager.sharedInstance.curProfile.AddXp(modeDef.selfOutcome.characterType, xpCount);
        // The stored rating is replaced by the outcome's rating plus its delta rather than being
        // added to.
        ZGDfiProfileManager.sharedInstance.curProfile.rating = modeDef.selfOutcome.rating + modeDef.selfOutcome.deltaRating;
        ZGDfiProfileManager.sharedInstance.curProfile.AddValor(modeDef.selfOutcome.deltaValor);

        ZGDfiProfileManager.sharedInstance.Save();

        var levelUpContext = new KeyValuePair<NorroRel.ZCharacterType, int>(characterType, prevLevel);
        ZScheduleManager.sharedInstance.BeginFiber(CoTryShowAlertLevelUp, levelUpContext);
    }

    private IEnumerator CoTryShowAlertLevelUp(object context)
    {
        // Waits the XP control's delay plus its duration before starting the alert job. These are
        // the same delay its animation waits and the duration it passes to GetDeltaPerTick.
        yield return new WaitForSeconds(egmXpControl.delay + egmXpControl.duration);

        var levelUpContext = (KeyValuePair<NorroRel.ZCharacterType, int>)context;
        var jobTryShowAlertLevelUp = new ZGDfiMenuJobTryShowAlertLevelUp(levelUpContext.Key, levelUpContext.Value);
        jobTryShowAlertLevelUp.Begin();
        while (!jobTryShowAlertLevelUp.isFetched)
        {
            yield return null;
        }
    }

    private void HandleFbShareRequest()
    {
        switch (ZGDfiFacebookManager.sharedInstance.facebookState)
        {
            case TalmeTro.Facebook.ZFacebookState.Connected:

                StartCoroutine(CoFbShare());
                break;

            case TalmeTro.Facebook.ZFacebookState.Disconnected:

                StartCoroutine(CoFbLogInAndShare());
                break;

            case TalmeTro.Facebook.ZFacebookState.Detecting:

                StartCoroutine(CoFbWaitLogInAndShare());
                break;
        }
    }

    private IEnumerator CoTryShowFbShareError(TalmeTro.Facebook.ZFacebookAnsCode ansCode)
    {
        // Failed and Cancelled codes end quietly. Any other code gets the sharing-failed alert,
        // and the coroutine waits until that alert job reports fetched.
        if (ansCode != TalmeTro.Facebook.ZFacebookAnsCode.Failed &&
            ansCode != TalmeTro.Facebook.ZFacebookAnsCode.Cancelled)
        {
            var jobAlertSharingFailed = new ZGDfiJobShowAlert(
                TalmeTro.ZLocUtility.String("alert_view_title_error"),
                TalmeTro.ZLocUtility.String("alert_view_message_sharing_failed"),
                1,
                true,
                TalmeTro.ZLocUtility.String("alert_view_btn_ok"));
            jobAlertSharingFailed.Begin();
            while (!jobAlertSharingFailed.isFetched)
            {
                yield return null;
            }
        }
    }

    private IEnumerator CoFbShare()
    {
        var jobFacebookShare = new ZGDfiMenuJobFacebookShare();
        jobFacebookShare.Begin();
        while (!jobFacebookShare.isFetched)
        {
            yield return null;
        }

        if (jobFacebookShare.ans.isSuccessful)
        {
            ZGDfiProfileManager.sharedInstance.curProfile.AddPremium(sharePremiumCount);
            ZGDfiProfileManager.sharedInstance.Save();

            ChangeContainerFbShareState(false);

            var jobShowAlert = new ZGDfiJobShowAlert(
                TalmeTro.ZLocUtility.String("alert_view_title_thank"),
                TalmeTro.ZLocUtility.StringFormat("alert_view_message_share_thank", new object[] {sharePremiumCount}),
                -1,
                true,
                TalmeTro.ZLocUtility.String("menu_btn_ok"));
            jobShowAlert.Begin();
            while (!jobShowAlert.isFetched)
            {
                yield return null;
            }

            ZGDfiEventDispatcher.sharedInstance.eventMatchResultShareComplete.Invoke();
        }
        else
        {
            StartCoroutine(CoTryShowFbShareError(jobFacebookShare.ans.code));
        }

        // On success the container is already hidden. On failure _isShared becomes false, so the
        // container is shown again and its button unlocked. The error alert runs as its own
        // coroutine, so nothing here waits for it.
        _isShared = jobFacebookShare.ans.isSuccessful;
        ChangeContainerFbShareState(!_isShared);
    }

    private IEnumerator CoFbLogInAndShare()
    {
        var jobFacebookLogin = new ZGDfiMenuJobFbLogin();
        jobFacebookLogin.Begin();
        while (!jobFacebookLogin.isFetched)
        {
            yield return null;
        }

        // A successful login starts a fresh share coroutine. A failed one passes the login
        // answer's code to the same error filter that shares use.
        if (jobFacebookLogin.isSuccessful)
        {
            StartCoroutine(CoFbShare());
        }
        else
        {
            StartCoroutine(CoTryShowFbShareError(jobFacebookLogin.ans.code));
        }
    }

    private IEnumerator CoFbWaitLogInAndShare()
    {
        var isCancelPressed = false;
        // The lambda sets the captured local, which the wait loop below reads each frame.
        var funcOnCancelPressed = new System.Action<ZGDfiActivityView>(
            (ZGDfiActivityView activityView) =>
            {
                isCancelPressed = true;
            });
        TalmeTro.ZActivityUtility.RetainActivity(this,
            TalmeTro.ZLocUtility.String("activity_view_message_dots"),
            funcOnCancelPressed,
            TalmeTro.ZLocUtility.String("menu_btn_cancel"));

        while (ZGDfiFacebookManager.sharedInstance.facebookState == TalmeTro.Facebook.ZFacebookState.Detecting &&
            !isCancelPressed)
        {
            yield return null;
        }

        // The activity is released on both ways out of the loop: detection finishing or cancel
        // being pressed.
        TalmeTro.ZActivityUtility.ReleaseActivity(this);

        if (!isCancelPressed)
        {
            // With detection over, the request is dispatched again to the share or the login path;
            // a state not handled in the switch does nothing.
            HandleFbShareRequest();
        }
    }

    private IEnumerator CoSynchronize(object param)
    {
        yield return null;

        var quSynchronize = new ZGDfiMenuJobSynchronize(true);
        quSynchronize.Begin();
        while (!quSynchronize.isFetched)
        {
            yield return null;
        }
    }

    private void ChangeContainerFbShareState(bool isVisible)
    {
        // The button is locked whenever the container is hidden, so its lock state always follows
        // the container's visibility.
        _btnShare.isLocked = !isVisible;
        _containerFbShare.gameObject.SetActive(isVisible);
    }
}

/*
 * Wraps a popup that plays its own AudioSource when shown and turns a button click into an integer
 * index. Each static factory asks the shared ZGDfiPopupViewManager to build one kind of alert from
 * its arguments, calls Show on the result and returns it, so callers get a popup that is already
 * visible. When a button fires OnClick, the button's tag is parsed to an index. If
 * DoCouldHandleClick agrees, the index goes to eventDoClickedBtnAtIndex, and then the popup hides
 * and destroys itself.
 */
using System;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiAlertView : ZGDfiPopupView, ZGDfiIButtonDelegate<ZGDfiPopupViewBtn.BtnType>
{
    /// <summary>
    /// Holds -1, the same value ZGDfiJobShowAlert and ZGDfiJobShowAlertPlayerFind report as the
    /// button index when an alert job is force-fetched.
    /// </summary>
    public const int indexBtnCloseNone = -1;

    /// <summary>
    /// Receives the view and the parsed button index from DoOnClick. It is raised only when
    /// DoCouldHandleClick returns true, and always before HideAndDestroy runs, so a handler still
    /// sees a live popup. A null value skips the call but still closes the popup.
    /// </summary>
    public Action<ZGDfiAlertView, int> eventDoClickedBtnAtIndex;

    private ZGDfiLabel _lblMessage;
    private bool _isGamepadReleased;

    /// <summary>
    /// Finds the child named "lbl_message" on first use and caches its label, so later reads skip
    /// the Transform.Find search.
    /// </summary>
    private ZGDfiLabel lblMessage
    {
        get
        {
            if (_lblMessage == null)
            {
                Transform trans = transform.Find("lbl_message");
                _lblMessage = trans.GetComponent<ZGDfiLabel>();
            }

            return _lblMessage;
        }
    }

    /// <summary>
    /// Replays the AudioSource on this popup's GameObject every time the popup is shown.
    /// </summary>
    protected override void DoShow()
    {
        AudioSource _audio = this.gameObject.GetComponent<AudioSource>();
        _audio.Play();
    }

    /// <summary>
    /// Hiding adds nothing beyond the base popup behaviour.
    /// </summary>
    protected override void DoHide()
    {
    }

    /// <summary>
    /// Calls Hide only while the popup is shown, so a popup that is already hidden is not hidden
    /// twice. DestroyPopup runs in both cases.
    /// </summary>
    public void HideAndDestroy()
    {
        if (isShown)
        {
            Hide();
        }

        DestroyPopup();
    }

    public void SetMessage(ZGDfiLocalizedString message)
    {
        lblMessage.SetLocalizedText(message);
    }

    /// <summary>
    /// General alert: title, message and one button per entry in btnTitles. indexBtnClose and
    /// showBg go to the manager unchanged. Like every factory below, it calls Show before
    /// returning, so the caller must not call Show again.
    /// </summary>
    public static ZGDfiAlertView CreateAndShow(ZGDfiLocalizedString title, ZGDfiLocalizedString message, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose, bool showBg, params ZGDfiLocalizedString[] btnTitles)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertView(title, message, funcClickBtnAtIndex, indexBtnClose, showBg, btnTitles);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Same shape as CreateAlertViewCharacterUnlock below, plus a character sprite name. The two
    /// differ only in which manager builder they call.
    /// </summary>
    public static ZGDfiAlertView CreateAlertViewCharacterInfo(ZGDfiLocalizedString title, ZGDfiLocalizedString message, string sptCharacter, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose, params ZGDfiLocalizedString[] btnTitles)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewCharacterInfo(title, message, sptCharacter, funcClickBtnAtIndex, indexBtnClose, btnTitles);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAlertViewCharacterUnlock(ZGDfiLocalizedString title, ZGDfiLocalizedString message, string sptCharacter, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose, params ZGDfiLocalizedString[] btnTitles)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewCharacterUnlock(title, message, sptCharacter, funcClickBtnAtIndex, indexBtnClose, btnTitles);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowSkillUpgrade(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int skillLevel, string sptName, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose, params ZGDfiLocalizedString[] btnTitles)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewSkillUpgrade(title, message, skillLevel, sptName, funcClickBtnAtIndex, indexBtnClose, btnTitles);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowLevelUpgrade(ZGDfiLocalizedString title, ZGDfiLocalizedString messageLevelup, ZGDfiLocalizedString messageCoins, ZGDfiLocalizedString messageTraitPoints, ZGDfiLocalizedString featureUnlockedMessage, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose, params ZGDfiLocalizedString[] btnTitles)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewLevelUp(title, messageLevelup, messageCoins, messageTraitPoints, featureUnlockedMessage, funcClickBtnAtIndex, indexBtnClose, btnTitles);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Unlike the skill-upgrade variant, the skill-maxed and skill-locked factories take no button
    /// titles; the manager decides the buttons.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowSkillMaxed(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int skillLevel, string sptName, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewSkillMaxed(title, message, skillLevel, sptName, funcClickBtnAtIndex, indexBtnClose);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowSkillLocked(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int skillLevel, int minPlayerLevel, ZGDfiLocalizedString parentName, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewSkillLocked(title, message, skillLevel, minPlayerLevel, parentName, funcClickBtnAtIndex, indexBtnClose);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// The three login popups default showBackGround to false, while the rename and daily-reward
    /// popups default it to true.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowLoginPopupMain(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateLoginPopupMain(funcClickBtnAtIndex, showBackGround);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowLoginPopupUserLogin(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateLoginPopupUser(funcClickBtnAtIndex, showBackGround);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowLoginPopupUserCreate(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = false)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateLoginPopupCreate(funcClickBtnAtIndex, showBackGround);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowPlayerRenamePopup(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = true)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreatePlayerRenamePopup(funcClickBtnAtIndex, showBackGround);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowDailyRewardPopup(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, bool showBackGround = true)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateDailyRewardPopup(funcClickBtnAtIndex, showBackGround);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Takes a single button index instead of a close index and a list of titles.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowHelp(Action<ZGDfiAlertView, int> funcClickBtnAtIndex, ZGDfiHelpType helpType, int indexBtn)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewHelp(funcClickBtnAtIndex, helpType, indexBtn);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Has no click callback, so nothing outside the popup learns which button was pressed.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowHiScriptMessage(ZGDfiLocalizedString message)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewHiScriptMessage(message);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowHiScriptPopup(ZGDfiLocalizedString message, Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewHiScriptPopupSimple(message, funcClickBtnAtIndex);
        alertView.Show();
        return alertView;

    }

    /// <summary>
    /// Takes two plain Actions, one per button, instead of an index callback. Mapping indices to
    /// those Actions is left to the manager.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowHiScriptPopupAlternative(ZGDfiLocalizedString message, ZGDfiLocalizedString btnYes, ZGDfiLocalizedString btnNo, Action funcClickBtnYes, Action funcClickBtnNo)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewHiScriptPopupAlternative(message, btnYes, btnNo, funcClickBtnYes, funcClickBtnNo);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowAlertViewForceTraitUpgrade(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int coinCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewForceTraitUpgrade(title, message, coinCount, funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowAlertViewEnergyFill(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int coinCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewEnergyFill(title, message, coinCount, funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowAlertViewLeagueReward(ZGDfiLocalizedString title, ZGDfiLocalizedString messagePosition, ZGDfiLocalizedString messageReward, int premiumCount, Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewLeagueReward(title, messagePosition, messageReward, premiumCount, funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowAlertPremiumPackPurchase(ZGDfiLocalizedString title, ZGDfiLocalizedString message, int premiumCoint, Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewPremiumPackPurchase(title, message, premiumCoint, funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowServerSelect(Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewServerSelect(funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowFriendInvite(Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewFriendInvite(funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowPlayerFind(Action<ZGDfiAlertView, int> funcClickBtnAtIndex)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewPlayerFind(funcClickBtnAtIndex);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Interstitial and bundle popups are built from the named prefab instead of a title and a
    /// message.
    /// </summary>
    public static ZGDfiAlertView CreateAndShowInterstitial(ZGDfiMenuInterstitialType interstitialType, string prefabName, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewInterstitial(interstitialType, prefabName, funcClickBtnAtIndex, indexBtnClose);
        alertView.Show();
        return alertView;
    }

    public static ZGDfiAlertView CreateAndShowBundle(ZGDfiBundle bundle, string prefabName, Action<ZGDfiAlertView, int> funcClickBtnAtIndex, int indexBtnClose)
    {
        ZGDfiAlertView alertView = ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance.CreateAlertViewBundle(bundle, prefabName, funcClickBtnAtIndex, indexBtnClose);
        alertView.Show();
        return alertView;
    }

    /// <summary>
    /// Turns the button tag into an index through its string form. A tag of "2" gives index 2. A
    /// tag whose text is not an integer gives 0, because TryParse sets its out value to zero on
    /// failure. The buttonType argument is not used here. Subclasses can override this to route
    /// clicks differently.
    /// </summary>
    protected virtual void DoOnClick(ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag)
    {
        int btnIndex;
        bool isParsed = int.TryParse(buttonTag.ToString(), out btnIndex);

        // When the check refuses the click, the popup stays open and no event is raised.
        if (DoCouldHandleClick(this, btnIndex))
        {
            if (eventDoClickedBtnAtIndex != null)
            {
                eventDoClickedBtnAtIndex(this, btnIndex);
            }

            HideAndDestroy();
        }
    }

    /// <summary>
    /// Hook that lets a subclass veto a click by index. Here it accepts every index.
    /// </summary>
    protected virtual bool DoCouldHandleClick(ZGDfiAlertView alertView, int btnIndex)
    {
        return true;
    }

    /// <summary>
    /// Entry point for the popup's own button type. It forwards to the virtual DoOnClick, so
    /// subclasses change click handling there.
    /// </summary>
    public void OnClick(ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag)
    {
        DoOnClick(buttonType, buttonTag);
    }

    /// <summary>
    /// Press and release events are ignored.
    /// </summary>
    public void OnPress(ZGDfiPopupViewBtn.BtnType buttonType, bool isPressed)
    {
    }
}

/*
 * Drives the upgrade screen for the current character. DoStart looks up the next button and the
 * data, info, type-select and trait components. DoShow fills them from the current profile, pushes
 * the skill and trait badges and configures the next button, while DoHide resets the panel, pops
 * the badges and clears the button type. Skill purchases come through HandleSkillPurchase and are
 * paid from the profile's coins, with an alert offering the bank when coins run short. Choosing an
 * upgrade type swaps the visible panel through the menu controller, tracked in _panelShown.
 */
using System;
using UnityEngine;
using JalriNor.Collections;
using JalriNor.Model;
using JalriNor.Potato;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

/// <summary>
/// Controller for the Upgrade in Game screen.
/// </summary>
class ZGDfiMenuScreenUpgradeController : ZGDfiMenuScreenBaseController
   , ZGDfiIMenuPanelSkillPurchaseDelegate
   , ZGDfiIMenuPanelUpgradeTypeSelectDelegate
   , ZGDfiIButtonDelegate<ZGDfiMenuScreenUpgradeBtn.BtnType>
{
    /// <summary>
    /// These must match the order of the button titles passed in TryPurchase: Cancel first, Go to
    /// bank second.
    /// </summary>
    const int _buttonIndexCancelNotEnoughCoins = 0;
    const int _buttonIndexGoToBankNotEnoughCoins = 1;

    public GameObject goCharacterInfo;
    public GameObject goPanelUpgradeTypeSelect;
    public GameObject goCanvasTraitUpgradeController;

    public ZGDfiMenuPanelSkillUpgrade panelSkillUpgrade;
    public ZGDfiMenuBadgeSkillPoints badgeSkillPoints;
    public ZGDfiMenuBadgeTraitPoints badgeTraitPoints;

    ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    ZGDfiMenuCharacterInfo _characterInfo;
    ZGDfiMenuPanelUpgradeTypeSelect _panelUpgradeTypeSelect;

    ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;
    /// <summary>
    /// The panel currently made visible. ShowPanel hides it before showing another.
    /// </summary>
    ZGDfiMenuPanelType _panelShown;

    ZGDfiMenuScreenUpgradeBtn _btnNext;
    ZGDfiMenuPanelTraitUpgradeController _traitUpgradeController;

    // CharacterManage
    bool _shouldEnableBtnNext;

    #region ZGDfiMenu

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.Upgrade; }
    }

    protected override void DoStart()
    {
        var goContext = GameObject.Find("!context");
        // The paths are relative to this screen. The !context object and container_bottom/btn_next
        // must exist or these lookups throw.
        _btnNext = this.transform.Find("container_bottom/btn_next").GetComponent<ZGDfiMenuScreenUpgradeBtn>();

        _dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
        _characterInfo = goCharacterInfo.TryGetScriptOfType<ZGDfiMenuCharacterInfo>();
        _panelUpgradeTypeSelect = goPanelUpgradeTypeSelect.TryGetScriptOfType<ZGDfiMenuPanelUpgradeTypeSelect>();
        _traitUpgradeController = goCanvasTraitUpgradeController.TryGetScriptOfType<ZGDfiMenuPanelTraitUpgradeController>();
    }

    protected override void DoShow(object context)
    {
        const bool shouldEnable = true;
        _characterType = menuController.curGamerCharacter;
        // True only outside the character-management flow. Inside it, the next button is hidden
        // and locked.
        _shouldEnableBtnNext = !ZGDfiCharacterManageMaster.isExists();

        ZGDfiMenuDataStorageCharacter.DataCharacter curCharacter = _dataStorageCharacter[_characterType];

        TalmeTro.ZProfile curProfile = ZGDfiProfileManager.sharedInstance.curProfile;
        int level = curProfile.GetLevel(_characterType.ToGpCharacterType());
        int xp = curProfile.GetXp(_characterType.ToGpCharacterType());
        _characterInfo.SetData(curCharacter, level, xp, curProfile.name);

        // Each show starts on the skill tab.
        _panelUpgradeTypeSelect.SelectUpgradeType(ZGDfiMenuUpgradeType.Skill);

        // Trait
        _traitUpgradeController.characterType = _characterType;
        _traitUpgradeController.ReloadData();

        // Skills
        panelSkillUpgrade.ReloadDataAndSelectDefault(_characterType );

        // Pushed here and popped in DoHide, so the two must stay paired.
        badgeSkillPoints.Push(_characterType.ToGpCharacterType());
        badgeTraitPoints.Push(_characterType.ToGpCharacterType());

        // Compared to true, so the button shows its match-making variant whenever a match master
        // exists.
        this.ChangeBtnNextState(ZGDfiMatchMaster.isExists() == shouldEnable, _shouldEnableBtnNext);
    }

    protected override void DoHide()
    {
        // Reset runs before the badges pop and clears the character type set in DoShow.
        this.Reset();

        badgeSkillPoints.Pop();
        badgeTraitPoints.Pop();

        this.ResetControlsToDefault();
    }

    bool TryPurchase(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skillToPurchase)
    {
        bool isSuccessful = false;
        TalmeTro.ZProfile curProfile = ZGDfiProfileManager.sharedInstance.curProfile;
        int skillLevel = curProfile.GetSkillLevel(_characterType.ToGpCharacterType(), skillToPurchase.id);
        // The cost is read at the current level's index, which prices the next level. At level 2,
        // element 2 of the cost array is charged and the skill becomes level 3.
        int skillCost = (int)skillToPurchase.data.GetArrayValue<int>(skillLevel , TalmeTro.ZDataKey.skillCostArray);

        // Coins are checked before any removal. The profile is saved only after both the coins and
        // the level have changed.
        if (curProfile.CouldRemoveCoins(skillCost))
        {
            curProfile.RemoveCoins(skillCost);
            curProfile.ChangeSkillLevel(_characterType.ToGpCharacterType(), skillToPurchase.id, skillLevel + 1);
            ZGDfiProfileManager.sharedInstance.Save();

            isSuccessful = true;

            string skillName = TalmeTro.ZLocUtility.String(skillToPurchase.data.GetValue<string>(TalmeTro.ZDataKey.skillNameKey)).text;
            // The event reports the new level and the coins spent.
            ZGDfiEventDispatcher.sharedInstance.eventCoinsSpendForSkill(_characterType.ToGpCharacterType().ToString(), skillName, skillLevel + 1, skillCost);
        }
        else
        {
            // On failure the profile is left untouched and the method returns false. The alert's
            // callback handles the player's choice.
            ZGDfiAlertView.CreateAndShow( TalmeTro.ZLocUtility.String("alert_view_title_not_enough_coins")
                , TalmeTro.ZLocUtility.String("alert_view_message_not_enough_coins")
                , DoNotEnoughCoinsClickedBtnAtIndex
                , -1
                , true
                , TalmeTro.ZLocUtility.String("menu_btn_cancel")
                , TalmeTro.ZLocUtility.String("menu_btn_go_to_bank")
                );
        }

        return isSuccessful;
    }

    /// <summary>
    /// Static, so it reaches the menu through Find. Indices other than the bank button do nothing.
    /// </summary>
    static void DoNotEnoughCoinsClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
    {
        switch (buttonIndex)
        {
            case _buttonIndexCancelNotEnoughCoins:
                break;
            case _buttonIndexGoToBankNotEnoughCoins:
                ZGDfiMenuController.Find().NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank);
                break;
            default:
                break;
        }
    }

    void ShowPanel(ZGDfiMenuPanelType panelToShow)
    {
        // Skips hiding when nothing has been shown yet.
        if (ZGDfiMenuPanelType.Unknown != _panelShown)
        {
            menuController.ChangePanelState(_panelShown, false);
        }

        _panelShown = panelToShow;
        menuController.ChangePanelState(_panelShown, true);
    }

    void Reset()
    {
        _characterType = ZGDfiMenuCharacterType.None;
        _panelUpgradeTypeSelect.DeselectAll();
        menuController.ChangePanelState(_panelShown, false);
        _panelShown = ZGDfiMenuPanelType.Unknown;
    }

    void ChangeBtnNextState(bool isMatchMaking, bool shouldEnable)
    {
        const bool enabled = true;
        // Uses the match-making or plain next type, depending on whether a match master existed at
        // show time.
        _btnNext.buttonType = isMatchMaking ?
              ZGDfiMenuScreenUpgradeBtn.BtnType.NextMatchMaking
            : ZGDfiMenuScreenUpgradeBtn.BtnType.Next;
        // Locking and hiding go together: a false shouldEnable both locks and deactivates the
        // button.
        _btnNext.isLocked = !shouldEnable;

        _btnNext.gameObject.SetActive(enabled == shouldEnable);
    }

    void ResetControlsToDefault()
    {
        // Type None makes OnClick ignore the button until DoShow sets a type again.
        _btnNext.buttonType = ZGDfiMenuScreenUpgradeBtn.BtnType.None;
    }

    #endregion

    #region ZGDfiIButtonDelegate

    public void OnClick(ZGDfiMenuScreenUpgradeBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenUpgradeBtn.BtnType.Back:
                // Back goes backward and both next types go forward, using weak navigation.
                menuController.NavigateWeak(ZDirWay.Backward);
                break;
            case ZGDfiMenuScreenUpgradeBtn.BtnType.Next:
            case ZGDfiMenuScreenUpgradeBtn.BtnType.NextMatchMaking:
                menuController.NavigateWeak(ZDirWay.Forward);
                break;
            case ZGDfiMenuScreenUpgradeBtn.BtnType.None:
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuScreenUpgradeBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion

    #region ZGDfiIMenuPanelSkillPurchaseDelegate

    public void HandleSkillPurchase(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
    {
        bool isSuccessful = TryPurchase(skill);

        if (isSuccessful)
        {
            // Reloads only on success, so the panel shows the new level and price.
            panelSkillUpgrade.ReloadDataAndSelectDefault(_characterType);
        }
    }

    #endregion

    #region ZGDfiIMenuPanelUpgradeTypeSelectDelegate

    public void HandleUpgradeTypeSelect(ZGDfiMenuUpgradeType upgradeType)
    {
        switch (upgradeType)
        {
            case ZGDfiMenuUpgradeType.Skill:
                // Reselecting the shown type does nothing, which avoids hiding and re-showing the
                // same panel.
                if (_panelShown != ZGDfiMenuPanelType.Skill)
                {
                    ShowPanel(ZGDfiMenuPanelType.Skill);
                }
                break;
            case ZGDfiMenuUpgradeType.Trait:
                if (_panelShown != ZGDfiMenuPanelType.Trait)
                {
                    ShowPanel(ZGDfiMenuPanelType.Trait);
                }
                break;
            case ZGDfiMenuUpgradeType.Gear:
                if (_panelShown != ZGDfiMenuPanelType.Gear)
                {
                    ShowPanel(ZGDfiMenuPanelType.Gear);
                }
                break;
            default:
                break;
        }
    }

    #endregion
}

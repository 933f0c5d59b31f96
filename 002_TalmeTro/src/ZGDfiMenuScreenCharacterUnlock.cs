/*
 * Menu screen that unlocks the character selected in its unlock panel once the player confirms.
 * Showing the screen reloads the panel, which selects the first character. Pressing the unlock
 * button stores that character's data in _dataCharacter and opens a warning alert naming it. The
 * alert callback reads that field, so it depends on the click having run first. On OK the
 * character is unlocked in storage, an unlock event is raised, and the menu navigates forward to
 * the root screen.
 */
using System;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;

internal class ZGDfiMenuScreenCharacterUnlock : ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiMenuScreenCharacterUnlockBtn.BtnType>
{
    #region Constants

    /// <summary>
    /// Cancel is 0 and OK is 1, matching the order in which OnClick passes the cancel and OK labels
    /// to the alert.
    /// </summary>
    const int buttonIndexCancel = 0;
    const int buttonIndexOk = 1;
    const int buttonIndexClose = 2;

    #endregion

    #region Fields

    public ZGDfiMenuPanelCharacterUnlock panelCharacterUnlock;

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;

    #endregion

    #region ZGDfiMenuScreenController

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.CharacterUnlock; }
    }

    #endregion

    #region ZGDfiMenuScreenController

    protected override void DoStart()
    {
        GameObject goContext = GameObject.Find("!context");
        this._dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
    }

    protected override void DoShow(object context)
    {
        this.panelCharacterUnlock.ReloadDataAndSelectDefault();
    }

    #endregion

    #region Private methods

    private void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
    {
        switch (buttonIndex)
        {
            case buttonIndexOk:
                // Storage is updated before the event is raised and before navigation, so both of
                // those happen after the unlock.
                this._dataStorageCharacter.Unlock(this._dataCharacter.characterType);
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueCharacterUnlocked.Invoke(this._dataCharacter.characterType.ToGpCharacterType());
                // go to root
                this.menuController.NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Root, null);
                break;
            case buttonIndexCancel:
            case buttonIndexClose:
                break;
            default:
                break;
        }
    }

    #endregion

    #region ZGDfiIButtonDelegate<ZGDfiMenuScreenCharacterUnlockBtn.BtnType>

    public void OnClick(ZGDfiMenuScreenCharacterUnlockBtn.BtnType buttonType, object buttonTag)
    {
        // Every button type lands here, since Unlock is the only value. The panel must have a
        // selection for characterType to read.
        ZGDfiMenuCharacterType _characterType = this.panelCharacterUnlock.characterType;
        this._dataCharacter = this._dataStorageCharacter[_characterType];

        string characterName = this._dataCharacter.name;

        ZGDfiAlertView.CreateAndShow(
            TalmeTro.ZLocUtility.String("alert_view_title_warning"),
            TalmeTro.ZLocUtility.StringFormat("alert_view_message_character_unlock", characterName),
            DoClickedBtnAtIndex,
            buttonIndexClose,
            true,
            TalmeTro.ZLocUtility.String("menu_btn_cancel"), TalmeTro.ZLocUtility.String("menu_btn_ok"));
    }

    public void OnPress(ZGDfiMenuScreenCharacterUnlockBtn.BtnType buttonType, bool isPressed)
    {
        
    }

    #endregion
}

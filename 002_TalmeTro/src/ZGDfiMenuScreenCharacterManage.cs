/*
 * Menu screen for choosing a character. It shows a character panel and a Next button that is
 * locked while the chosen character is locked. On show it asks the upgrade module of the character
 * manage master which character to select, and reloads the panel with it. The panel reports
 * purchases and selections through its delegate methods, and both refresh the Next button. Next
 * stores the panel's character back into the module before navigating forward.
 */
using UnityEngine;
using JalriNor.Model;

internal class ZGDfiMenuScreenCharacterManage : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelCharacterManageDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenCharacterManageBtn.BtnType>
{
    public ZGDfiMenuPanelCharacterManage panelCharacterManage;

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiButton _btnNext;

    #region ZGDfiMenuScreenController

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.CharacterManage; }
    }

    #endregion

    #region READ-ONLY properties

    /// <summary>
    /// Looked up on every access through ZGDfiCharacterManageMaster.Find, so this screen caches no
    /// reference to it.
    /// </summary>
    private ZGDfiCharacterManageMasterModuleUpgrade moduleUpgrade
    {
        get
        {
            ZGDfiCharacterManageMaster master = ZGDfiCharacterManageMaster.Find();
            return master.GetModule<ZGDfiCharacterManageMasterModuleUpgrade>();
        }
    }

    #endregion

    #region ZGDfiMenuScreenController

    protected override void DoStart()
    {
        GameObject goContext = GameObject.Find("!context");
        Transform btnNext = this.transform.Find("container_bottom/btn_next");
        _btnNext = btnNext.GetComponent<ZGDfiButton>();
        _dataStorageCharacter = goContext.GetComponent<ZGDfiMenuDataStorageCharacter>();
    }

    protected override void DoShow(object context)
    {
        ZGDfiMenuCharacterType characterType = this.moduleUpgrade.characterType;
        this.panelCharacterManage.ReloadDataAndSelectDefault(characterType);
    }

    #endregion

    #region Private methods

    private void TryChangeBtnNextState(ZGDfiMenuCharacterType characterType)
    {
        bool _isEnabled = true;

        // None leaves the button as it was. Otherwise the isLocked == true test locks Next for a
        // locked character and unlocks it for an unlocked one.
        if (characterType != ZGDfiMenuCharacterType.None)
        {
            ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacked = this._dataStorageCharacter[characterType];
            _btnNext.isLocked = dataCharacked.isLocked == _isEnabled;
        }
    }

    #endregion

    #region ZGDfiIButtonDelegate<ZGDfiMenuScreenCharacterManageBtn.BtnType>

    public void OnClick(ZGDfiMenuScreenCharacterManageBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenCharacterManageBtn.BtnType.Back:
                this.menuController.NavigateWeak(ZDirWay.Backward, null);
                break;
            case ZGDfiMenuScreenCharacterManageBtn.BtnType.Next:
                ZGDfiMenuCharacterType characterType = this.panelCharacterManage.characterType;
                // The module is written before navigating, so a later DoShow on this screen
                // reselects the same character. The character is also passed as the navigation
                // context.
                this.moduleUpgrade.characterType = characterType;
                this.menuController.NavigateWeak(ZDirWay.Forward, characterType);
                break;
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuScreenCharacterManageBtn.BtnType buttonType, bool isPressed)
    {

    }

    #endregion

    #region ZGDfiIMenuPanelCharacterManageDelegate

    public void HandleCharacterPurchase(ZGDfiMenuCharacterType characterType)
    {
        this.TryChangeBtnNextState(characterType);
    }

    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {
        this.TryChangeBtnNextState(characterType);
    }

    #endregion
}

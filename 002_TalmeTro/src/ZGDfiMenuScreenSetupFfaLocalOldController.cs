/*
 * Controller for the local free-for-all setup screen, which links an editor-assigned player-select
 * panel with a character-select panel. DoStart resolves the character storage, the panels and a
 * further character-select delegate. DoShow then selects the first local player's cell and its
 * stored character. Character choices are forwarded to that delegate, and a player selection moves
 * the character panel to that player's character. Next writes the chosen character and the profile
 * name into the free-for-all module for each local player, then navigates forward.
 */
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenSetupFfaLocalOldController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelOpponentSelectDelegate, ZGDfiIMenuPanelPlayerSelectDelegate, ZGDfiIMenuPanelCharacterPurchaseDelegate, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType>
{
    #region Editor

    public GameObject goCharacterSelectDelegate;
    public GameObject goPanelCharacterSelect;
    public GameObject goPanelPlayerSelect;

    #endregion

    #region Datas

    /// <summary>
    /// Set in DoStart; DoShow and the delegate handlers use them afterwards.
    /// </summary>
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiIMenuPanelCharacterSelectDelegate _characterSelectDelegate;
    private ZGDfiMenuPanelCharacterSelect _panelCharacterSelect;
    private ZGDfiMenuPanelPlayerSelectOld _panelPlayerSelect;
    
    #endregion

    #region Properties

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.SetupFfaLocal; }
    }
    
    #endregion

    #region Process
    
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
    {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); }
    }
    
    protected override void DoStart()
    {
        GameObject contextGo = GameObject.Find("!context");          
        _dataStorageCharacter = contextGo.GetComponent<ZGDfiMenuDataStorageCharacter>();

        _characterSelectDelegate = goCharacterSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>();
        _panelCharacterSelect = goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
        _panelPlayerSelect = goPanelPlayerSelect.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectOld>();
    }

    protected override void DoShow(object context)
    {        
        // Only the first local player drives the initial selection.
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];        
        _panelPlayerSelect.SelectPlayer(localPlayerData.playerType);
        // The reload runs before SelectCharacter so that the stored character is chosen against
        // freshly loaded data.
        _panelCharacterSelect.ReloadDataAndSelectDefault();
        _panelCharacterSelect.SelectCharacter(localPlayerData.characterType);
        ChangeBtnSkillsState(localPlayerData.characterType);
    }

    /// <summary>
    /// Returns true for every character, so HandleCharacterPurchase always goes on to unlock.
    /// </summary>
    private static bool Purchase(ZGDfiMenuCharacterType characterType)
    {
        return true;
    }

    private void ChangeBtnSkillsState(ZGDfiMenuCharacterType characterType)
    {               
    }

    /// <summary>
    /// Sets the enabled state of the UIButton found at container_bottom/btn_skill under this
    /// screen.
    /// </summary>
    private void SetIsEnabled(bool isEnabled)
    {
        Transform trBtnSkills = transform.Find("container_bottom/btn_skill");        
        UIButton btnSkills = trBtnSkills.GetComponent<UIButton>();
        btnSkills.isEnabled = isEnabled;
    }
    #endregion

    #region ZGDfiIMenuPanelCharacterSelectDelegate impl

    /// <summary>
    /// The choice is forwarded to the editor-assigned delegate first, then passed to
    /// ChangeBtnSkillsState.
    /// </summary>
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {
        _characterSelectDelegate.HandleCharacterSelect(characterType);
        ChangeBtnSkillsState(characterType);        
    }

    #endregion

    #region ZGDfiIMenuPanelPlayerSelectDelegate impl

    /// <summary>
    /// playerType is not used. A cell with no character (None) leaves the character panel's
    /// selection unchanged.
    /// </summary>
    public void HandlePlayerSelect(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
    {
        if (characterType != ZGDfiMenuCharacterType.None)
        {
            _panelCharacterSelect.SelectCharacter(characterType);
        }
    }
    
    public void HandleCellDataUpdate(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
    {        
        // not used
    }

    #endregion
    
    #region ZGDfiIButtonDelegate impl

    /// <summary>
    /// Next calls SetupCurGamerSlot for each local player with GetCurGamerCharacter(), which always
    /// reads the cell of localPlayers[0]. Every local player therefore gets that same character,
    /// together with the current profile's name, before the forward navigation.
    /// </summary>
    public void OnClick(ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType.Back:
                menuController.NavigateWeak(ZDirWay.Backward, null);
                break;                
            
            case ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType.Next:
                foreach (ZGDfiMatchMasterModuleFfa.PlayerData playerData in matchMasterModuleFfa.localPlayers)
                {
                    matchMasterModuleFfa.SetupCurGamerSlot(playerData.playerType, _panelPlayerSelect.GetCurGamerCharacter(), 
                        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name);
                }
                
                menuController.NavigateWeak(ZDirWay.Forward, null);
                break;
            
            default:                
                break;
        }
    }
    
    public void OnPress(ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType buttonType, bool isPressed)
    {
    }
    
    #endregion
    
    #region ZGDfiIMenuPanelCharacterPurchaseDelegate impl

    /// <summary>
    /// playerType and currencyType are not used. After unlocking, the panel is reloaded and then
    /// the bought character is selected, so it is selected after the reload.
    /// </summary>
    public void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
    {        
        bool isPurchaseSucceed = Purchase(characterType);
        if (isPurchaseSucceed)
        {
            _dataStorageCharacter.Unlock(characterType);        
            
            _panelCharacterSelect.ReloadDataAndSelectDefault();            
            _panelCharacterSelect.SelectCharacter(characterType);
        }
    }
    
    #endregion

    #region ZGDfiIMenuPanelOpponentSelectDelegate impl
    
    /// <summary>
    /// Any opponent change, whatever its type, clears the character panel's selection.
    /// </summary>
    public void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType)
    {
        _panelCharacterSelect.ClearSelection();
    }
    
    #endregion
}

/*
 * Controls the local challenge setup screen, where the current gamer picks a character. On show it
 * reloads the character panel and selects the character the challenge module already holds. It
 * subscribes to player name changes on show and unsubscribes on hide. Each character selection is
 * forwarded to a delegate object and locks the Next button while the chosen character is locked.
 * Next stores the panel's selection in the challenge module's current slot, then navigates
 * forward.
 */
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

internal class ZGDfiMenuScreenSetupChallengeLocalController : ZGDfiMenuScreenBaseController, ZGDfiIMenuCharacterInfoUpdateDelegate, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType> {
    public GameObject goCharacterSelectDelegate;
    public GameObject goPanelCharacterSelect;

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiIMenuPanelCharacterSelectDelegate _characterSelectDelegate;
    private ZGDfiMenuPanelCharacterSelect _panelCharacterSelect;
    private ZGDfiMenuTrainingLocalCharacterInfo _playerCharacterInfo;
    private ZGDfiButton _btnNext;

    /// <summary>
    /// The match master is found again on every access.
    /// </summary>
    private ZGDfiMatchMasterModuleChallenge matchMasterModuleChallenge {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleChallenge>(); }
    }

    protected override void DoStart() {
        var context = GameObject.Find("!context");
        _dataStorageCharacter = context.GetComponent<ZGDfiMenuDataStorageCharacter>();
        _characterSelectDelegate = goCharacterSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>();
        _panelCharacterSelect = goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
        // The character info widget and the Next button are found by child path, so they must
        // exist under this screen.
        var trPlayerCharacterInfo = transform.Find("player_character_info");
        _playerCharacterInfo = trPlayerCharacterInfo.GetComponent<ZGDfiMenuTrainingLocalCharacterInfo>();
        var trBtnNext = transform.Find("container_bottom/btn_next");
        _btnNext = trBtnNext.GetComponent<ZGDfiButton>();
    }

    protected override void DoShow(object context) {
        _panelCharacterSelect.ReloadDataAndSelectDefault();
        // The panel's default selection is replaced at once by the character the module holds.
        _panelCharacterSelect.SelectCharacter(matchMasterModuleChallenge.curGamerCharacter);
        // Subscribing on show and unsubscribing on hide keeps one handler per visible period.
        // Showing twice without a hide in between would add the handler twice.
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged += EventProfilePlayerNameChanged;
    }

    protected override void DoHide() {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged -= EventProfilePlayerNameChanged;
    }
       
    #region common event handle

    /// <summary>
    /// Only the player name on the character icon is updated; the selection stays the same.
    /// </summary>
    private void EventProfilePlayerNameChanged(string playerName, string deviceUniqueIdentifier) {
        _playerCharacterInfo.ChangeCharacterIconPlayerName(playerName:playerName);
    }
       
    #endregion
    
    #region private

    /// <summary>
    /// isLockedMatched is always true, so Next is locked exactly when the character is locked. For
    /// None the button keeps its current state.
    /// </summary>
    private void DoHandleCellDataUpdate(ZGDfiMenuCharacterType characterType) {
        var isLockedMatched = (1 == 1);
        if (characterType != ZGDfiMenuCharacterType.None) {
            var dataCharacter = _dataStorageCharacter[characterType];
            _btnNext.isLocked = dataCharacter.isLocked == isLockedMatched;
        }
    }
    #endregion


    #region override ZGDfiMenuScreenBaseController

    public override ZGDfiMenuScreenType screenType {
        get { return ZGDfiMenuScreenType.SetupChallengeLocal; }
    }

    #endregion
		
    #region implement ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType>

    public void OnClick(ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType)
        {
            case ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType.Back:
                {
                    menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward);
                    break;
                }
            case ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType.Next:
                {
                    // The selection is saved into the module before navigating, so the next screen
                    // sees the chosen character.
                    matchMasterModuleChallenge.SetupCurGamerSlot(_panelCharacterSelect.GetSelectedCharacter());
                    menuController.NavigateWeak(JalriNor.Model.ZDirWay.Forward);
                    break;
                }
        }
    }

    public void OnPress(ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType buttonType, bool isPressed) {
    }

    #endregion

    #region implement ZGDfiIMenuPanelCharacterSelectDelegate

    /// <summary>
    /// The outside delegate is told first, then the Next button's lock is re-evaluated.
    /// </summary>
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType) {
        _characterSelectDelegate.HandleCharacterSelect(characterType);
        DoHandleCellDataUpdate(characterType);
    }

    #endregion

    #region implement ZGDfiIMenuCharacterInfoUpdateDelegate

    /// <summary>
    /// Re-checks the Next button, for example after character data changes, without notifying the
    /// delegate.
    /// </summary>
    public void HandleDataUpdate(ZGDfiMenuCharacterType characterType) {
        DoHandleCellDataUpdate(characterType);
    }
   
    #endregion
}

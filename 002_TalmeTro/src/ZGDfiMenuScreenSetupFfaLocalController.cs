/*
 * Runs the local free-for-all setup screen, where up to four gamepads each choose a character. A
 * fixed array of GamepadData records, one per player slot, is filled from the FFA match module's
 * local players when the screen shows. Character picks and gamepad add and remove events then keep
 * it current, and it is pushed to the joystick icon panel as icons, names and colour frames.
 * Pressing Next refreshes the match module's players and slots and writes each player's chosen
 * character into its slot. Event handlers are attached in DoShow and detached in DoHide.
 */
using System;
using System.Linq;

using UnityEngine;

using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

using NorroRel;
using TalmeTro;

class ZGDfiMenuScreenSetupFfaLocalController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenSetupFfaLocalBtn.BtnType> {
    public override ZGDfiMenuScreenType screenType {
        get { return ZGDfiMenuScreenType.SetupFfaLocal; }
    }

    /// <summary>
    /// Looked up through the match master on every access, not cached.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); }
    }

    private ZGDfiMatchMasterModuleMultiplyGamepads matchMasterModuleMultiplyGamepads {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleMultiplyGamepads>(); }
    }

    public GameObject goPanelCharacterSelect;
    public GameObject goPanelJoystickSelect;

    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiMenuPanelCharacterSelect _panelCharacterSelect;
    private ZGDfiMenuPanelJoystickIconSelect _panelGamepadIconSelect;
    private ZGDfiButton _btnNext;

    private UICheckbox _checkbox;

    /// <summary>
    /// Per-slot record: the player type is fixed at construction, while the chosen character and
    /// whether a gamepad is present change as the screen is used.
    /// </summary>
    private class GamepadData {
        private ZGDfiMenuPlayerType _playerType;
        private ZGDfiMenuCharacterType _characterType;
        private bool _isActive;

        public GamepadData(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, bool isActive) {
            _playerType = playerType;
            _characterType = characterType;
            _isActive = isActive;
        }

        public ZGDfiMenuCharacterType character {
            get { return _characterType; }
            set { _characterType = value; }
        }

        public ZGDfiMenuPlayerType player {
            get { return _playerType; }
        }

        public bool isActive {
            get { return _isActive; }
            set { _isActive = value; }
        }
    }



    /// <summary>
    /// One entry per player, in Player0 to Player3 order, each starting as an inactive Random pick;
    /// DoShow treats element 0 as the profile owner, so this order matters.
    /// </summary>
    private readonly GamepadData[] _gamepadDataList = new[] {
        new GamepadData(
            playerType: ZGDfiMenuPlayerType.Player0,
            characterType: ZGDfiMenuCharacterType.Random,
            isActive: false
        ),
        new GamepadData(
            playerType: ZGDfiMenuPlayerType.Player1,
            characterType: ZGDfiMenuCharacterType.Random,
            isActive: false
        ),
        new GamepadData(
            playerType: ZGDfiMenuPlayerType.Player2,
            characterType: ZGDfiMenuCharacterType.Random,
            isActive: false
        ),
        new GamepadData(
            playerType: ZGDfiMenuPlayerType.Player3,
            characterType: ZGDfiMenuCharacterType.Random,
            isActive: false
        )
    };

    // Use this for initialization
    protected override void DoStart() {
        GameObject contextGameObject = GameObject.Find("!context");
        _btnNext = this.transform.Find("container_bottom/btn_next").GetComponent<ZGDfiButton>();
        _dataStorageCharacter = contextGameObject.GetComponent<ZGDfiMenuDataStorageCharacter>();
        _panelCharacterSelect = goPanelCharacterSelect.TryGetScriptOfType<ZGDfiMenuPanelCharacterSelect>();
        _panelGamepadIconSelect = goPanelJoystickSelect.TryGetScriptOfType<ZGDfiMenuPanelJoystickIconSelect>();

        _checkbox = this.transform.Find("container_button/checkbox_use_default").GetComponent<UICheckbox>();
        // The checkbox starts from the stored default-info setting, and the UseDefault button
        // writes the setting back.
        _checkbox.isChecked = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isDefCharInfo;
    }

    protected override void DoShow(object context) {
        // Switches the grid to multiple cursors while this screen is shown; DoHide switches it
        // back to single.
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.GetUiState(null).TryChangeMode(ZGDfiCursorMode.Multiply);

        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadAdd += OnEventGamepadAdd;
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadRemove += OnEventGamepadRemove;

        // Slots with a matching local player take that player's character and become active; slots
        // without one keep whatever values they already held.
        foreach (GamepadData gIt in _gamepadDataList) {
            var pIt = matchMasterModuleFfa.localPlayers.Find(item => item.playerType == gIt.player);

            if (pIt != null) {
                gIt.character = pIt.characterType;
                gIt.isActive = true;
            }
        }

        for (int i = 0; i < _gamepadDataList.Length; ++i) {
            GamepadData gamepadData = _gamepadDataList[i];

            // The character storage indexer turns the stored type, Random by default, into the
            // data whose icon is shown.
            _panelGamepadIconSelect.SetCharacterIcon(_dataStorageCharacter[gamepadData.character], gamepadData.player);

            ZGDfiLocalizedString playerNameLocString = TalmeTro.ZLocUtility.String(gamepadData.player.ToStringId());
            string playerName = playerNameLocString.text;

            // The first slot shows the current profile's name instead of the localized player
            // label.
            if (i == 0) {
                playerName = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name;
            }

            _panelGamepadIconSelect.SetCharacterName(gamepadData.player, playerName);
            DisableOrEnableColorForGamepad(gamepadData);
        }

        // Первый игрок должен отобразиться в панели выбора
        var pt = matchMasterModuleFfa.localPlayers[0];

        _panelCharacterSelect.ReloadDataAndSelectDefault();
        _panelCharacterSelect.SelectCharacter(pt.characterType);

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged += EventProfilePlayerNameChanged;
    }

    protected override void DoHide() {
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.GetUiState(null).TryChangeMode(ZGDfiCursorMode.Single);

        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadAdd -= OnEventGamepadAdd;
        ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.eventGamepadRemove -= OnEventGamepadRemove;

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged -= EventProfilePlayerNameChanged;
    }

    void EventProfilePlayerNameChanged(string playerName, string deviceUniqueIdentifier) {
        var playerType = matchMasterModuleFfa.localPlayers[0];
    }

    /// <summary>
    /// Locks Next exactly when the picked character's data is locked, because enabled is true and
    /// the comparison just copies data.isLocked; for None the lock is left unchanged.
    /// </summary>
    private void DoHandleCellDataUpdate(ZGDfiMenuCharacterType characterType) {
        bool enabled = true;

        if (characterType != ZGDfiMenuCharacterType.None) {
            ZGDfiMenuDataStorageCharacter.DataCharacter data = _dataStorageCharacter[characterType];
            _btnNext.isLocked = (data.isLocked == enabled);
        }
    }

    #region ZGDfiIButtonDelegate implementation

    public void OnClick(ZGDfiMenuScreenSetupFfaLocalBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType) {
            case ZGDfiMenuScreenSetupFfaLocalBtn.BtnType.Back: {
                    menuController.NavigateWeak(ZDirWay.Backward, context: null);
                    break;
                }

            case ZGDfiMenuScreenSetupFfaLocalBtn.BtnType.Next: {
                    // Players are refreshed before slots, and both before the loop, because the
                    // loop walks the refreshed local player list.
                    matchMasterModuleMultiplyGamepads.UpdateLocalPlayers();
                    matchMasterModuleFfa.UpdateSlots();

                    foreach (var pIt in matchMasterModuleFfa.localPlayers) {
                        // First throws if a local player has no matching record, so every local
                        // player type must be one of Player0 to Player3.
                        var gIt = _gamepadDataList.First(item => item.player == pIt.playerType);
                        // The name passed is the enum member name, not the profile name or the
                        // localized name shown on screen.
                        matchMasterModuleFfa.SetupCurGamerSlot(gIt.player, gIt.character, playerName: gIt.player.ToString());
                    }

                    // A checked default-info box turns character skills off, and an unchecked one
                    // turns them on.
                    matchMasterModuleFfa.shouldUseCharacterSkills = _checkbox.isChecked ? false : true;

                    menuController.NavigateWeak(ZDirWay.Forward, context: null);
                    break;
                }

            case ZGDfiMenuScreenSetupFfaLocalBtn.BtnType.UseDefault: {
                    ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isDefCharInfo = _checkbox.isChecked;
                    break;
                }
        }
    }

    public void OnPress(ZGDfiMenuScreenSetupFfaLocalBtn.BtnType buttonType, bool isPressed) {
    }

    #endregion

    #region ZGDfiIMenuPanelCharacterSelectDelegate implementation

    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType) {
        // The grid manager reports which gamepad sent the pick; with playerIndexNone no slot is
        // updated, but the Next lock still is.
        int mesageId = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.messageSenderIndex;
        if (mesageId != ZGDfiUiGridManager.playerIndexNone) {
            GamepadData selectedGamepadData = _gamepadDataList.FirstOrDefault(gIt => (gIt.player.ToPlayerIndex().Equals(mesageId) == true));
            if (selectedGamepadData != null) {
                selectedGamepadData.character = characterType;

                ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = _dataStorageCharacter[characterType];
                _panelGamepadIconSelect.SetCharacterIcon(dataCharacter, selectedGamepadData.player);
            }
        }

        DoHandleCellDataUpdate(characterType);
    }

    private void OnEventGamepadAdd(int gamepadId) {
        // First throws when no slot maps to the gamepad id. A new gamepad starts active with a
        // Random pick, and only its colour frame is refreshed here.
        GamepadData gamepadData = _gamepadDataList.First(item => item.player.ToPlayerIndex() == gamepadId);
        gamepadData.isActive = true;
        gamepadData.character = ZGDfiMenuCharacterType.Random;

        DisableOrEnableColorForGamepad(gamepadData);
    }

    private void OnEventGamepadRemove(int gamepadId) {
        // The removed slot goes back to an inactive Random pick, with its icon showing the Random
        // character and its colour frame hidden.
        GamepadData gamepadData = _gamepadDataList.First(item => item.player.ToPlayerIndex() == gamepadId);
        gamepadData.isActive = false;
        gamepadData.character = ZGDfiMenuCharacterType.Random;

        _panelGamepadIconSelect.SetCharacterIcon(_dataStorageCharacter[gamepadData.character], gamepadData.player);
        DisableOrEnableColorForGamepad(gamepadData);
    }

    /// <summary>
    /// Inactive slots have their colour frame hidden; active ones get a colour from their cursor
    /// number, so Cursor2 gives orange and both CursorCommon and Cursor0 give red.
    /// </summary>
    private void DisableOrEnableColorForGamepad(GamepadData gamepadData) {
        if (!gamepadData.isActive) {
            _panelGamepadIconSelect.DisableColor(gamepadData.player);
        }
        else {
            // Blue is kept for any cursor number not handled by the switch below.
            ZGDfiMenuPanelJoystickIconSelect.ColorLine color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.blue;
            ZGDfiCursorNum cursorNum = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.GetCursorNum(gamepadData.player.ToPlayerIndex());

            switch (cursorNum) {
                case ZGDfiCursorNum.CursorCommon: {
                        color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.red;
                        break;
                    }

                case ZGDfiCursorNum.Cursor0: {
                        color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.red;
                        break;
                    }

                case ZGDfiCursorNum.Cursor1: {
                        color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.blue;
                        break;
                    }

                case ZGDfiCursorNum.Cursor2: {
                        color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.orange;
                        break;
                    }

                case ZGDfiCursorNum.Cursor3: {
                        color = ZGDfiMenuPanelJoystickIconSelect.ColorLine.green;
                        break;
                    }
            }

            _panelGamepadIconSelect.SetColor(gamepadData.player, color);
        }
    }
    #endregion
}

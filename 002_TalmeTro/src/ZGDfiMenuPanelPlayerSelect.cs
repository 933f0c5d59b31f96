/*
 * Drives the menu's player-slot table. It serves cells from the children of a "table" transform,
 * lets only the local player's slot be selected, and forwards selection and character changes to a
 * delegate. Slots change by swapping in new cells from the builder. An invite moves a slot from
 * waiting to accepted, or to a failed cell for two seconds and then back to opponent select or
 * accepted. Character purchases run as a polled job and update the slot only on success. Start
 * must run first, since it caches the table transform, data storage, purchase factory and
 * delegates that the other members use.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

internal class ZGDfiMenuPanelPlayerSelect
    : MonoBehaviour
    , ZGDfiIMenuPanelCharacterPurchaseDelegate
    , ZGDfiIMenuPanelCharacterSelectDelegate
    , ZGDfiIMenuPlayerSelectCellFriendInviteDelegate
    , ZGDfiITableViewDataSource
    , ZGDfiITableViewDelegate
{
    public GameObject goPlayerSelectDelegate;
    public GameObject goPanelCharacterSelect;
    public GameObject goMatchInviteDelegate;
    public ZGDfiMenuPanelPlayerSelectBulderCell bulderCell;

    public AudioSource soundPurchaseComplete;

    private ZGDfiIMenuMatchInviteDelegate _matchInviteDelegate;
    private ZGDfiIMenuPanelPlayerSelectDelegate _playerSelectDelegate;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

    // ui tables
    private ZGDfiTableView _tableViewPlayer;

    private Transform _trTable;
    /// <summary>
    /// Serialized, so the Inspector can override FriendRandom; applied wherever an opponent-select
    /// cell is reset.
    /// </summary>
    [SerializeField] private ZGDfiMenuOpponentType _menuOpponentTypeDefault = ZGDfiMenuOpponentType.FriendRandom;

    private const int _buttonIndexCancelNotEnoughCoins = 0;
    private const int _buttonIndexGoToBankNotEnoughCoins = 1;
    private const int _outerGroupIndex = 1;

    /// <summary>
    /// Resolves everything by scene lookup: the child named "table", two components on the object
    /// named "!context", and the delegate interfaces on the assigned GameObjects.
    /// numberOfCellsInTableView and every cell query depend on _trTable being set here.
    /// </summary>
    public void Start()
    {
        _trTable = gameObject.transform.Find("table");

        _dataStorageCharacter = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
        _jobPurchaseFactory = UnityEngine.GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();

        _tableViewPlayer = GetComponent<ZGDfiTableView>();
        _playerSelectDelegate = goPlayerSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelPlayerSelectDelegate>();
        _matchInviteDelegate = goMatchInviteDelegate.TryGetScriptOfType<ZGDfiIMenuMatchInviteDelegate>();
    }

    /// <summary>
    /// Looked up again on every access rather than cached, so it reflects the match master current
    /// at call time.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa { get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); } }

    /// <summary>
    /// Gives PlayerUnknown when nothing is selected, otherwise the player type of the first
    /// selected cell.
    /// </summary>
    public ZGDfiMenuPlayerType selectedPlayer
    {
        get
        {
            ZGDfiMenuPlayerType __playerType = ZGDfiMenuPlayerType.PlayerUnknown;
            if (_tableViewPlayer.selectedCellIndeces.Count > 0)
            {
                var __cell = _tableViewPlayer.selectedCells[0];
                var __cellSelect = __cell as ZGDfiMenuPanelPlayerSelectCell;
                __playerType = __cellSelect.playerType;
            }
            return __playerType;
        }
    }
    /// <summary>
    /// Finds the slot by scanning cells for the player type; if none matches, the index is -1 and
    /// is passed on as is.
    /// </summary>
    public void SelectPlayer(ZGDfiMenuPlayerType playerType) { var __cellIndex = GetCellPlayerIndex(playerType); _tableViewPlayer.SelectCellAtIndex(__cellIndex); }


    /// <summary>
    /// Holds a slot's player, opponent choice, character and numeric id, all set once by the
    /// constructor.
    /// </summary>
    internal class DataPlayer
    {
        public ZGDfiMenuPlayerType playerType;
        public ZGDfiMenuOpponentType opponentType;
        public long playerId;
        public ZGDfiMenuCharacterType characterType;

        internal DataPlayer(ZGDfiMenuPlayerType playerType, ZGDfiMenuOpponentType opponentType, ZGDfiMenuCharacterType characterType, long playerId)
        {
            this.playerType = playerType;
            this.opponentType = opponentType;
            this.characterType = characterType;
            this.playerId = playerId;
        }
    }

    /// <summary>
    /// Treats local player 0 as the current gamer, finds that player's slot by search and reads the
    /// character from it, so that slot must hold a character-icon cell.
    /// </summary>
    public ZGDfiMenuCharacterType GetCurGamerCharacter()
    {
        var __playerCurGamer = matchMasterModuleFfa.localPlayers[0];
        var __cellPlayerIndex = GetCellPlayerIndex(__playerCurGamer.playerType);
        var __cellCharacterIconCurGamer = _tableViewPlayer.GetCellAtIndex(__cellPlayerIndex) as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
        var __characterTypeCurGamer = __cellCharacterIconCurGamer.characterType;
        return __characterTypeCurGamer;
    }

    #region extended (determine from matches)

    /// <summary>
    /// Rebuilds slots from a saved description. The slot index comes from ToPlayerIndex, not from a
    /// cell search, and each entry gets a fresh cell from the builder chosen by its cellType before
    /// it is written into the table.
    /// </summary>
    public void SetupCellInitialStates(Dictionary<ZGDfiMenuPlayerType,
        ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellData> playerCellsData)
    {
        foreach (var __playerType in playerCellsData.Keys)
        {
            var __playerCellData = playerCellsData[__playerType];
            var __playerIndex = __playerType.ToPlayerIndex();
            var __tableCell = _tableViewPlayer.GetCellAtIndex(__playerIndex);
            var __menuPlayerCell = __tableCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectCell>();
            ZGDfiMenuPanelPlayerSelectCell __cellImprint = null;
            switch (__playerCellData.cellType)
            {
                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon:
                    __cellImprint = bulderCell.GetCellCharacterIcon(this, __playerType);
                    var __cellCharacterIcon = __cellImprint as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
                    // A restored character-icon cell starts with no character data, only the
                    // current-gamer flag and name.
                    __cellCharacterIcon.SetDataCharacter(null, IsCurGamer(__playerType), GetPlayerName(__playerType));
                    break;

                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect:
                    __cellImprint = bulderCell.GetCellOpponentSelect(this, __playerType);
                    var __cellOpponentSelect = __cellImprint as ZGDfiMenuPanelPlayerSelectCellOpponentSelect;
                    break;

                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteWaitingAccept:
                    __cellImprint = bulderCell.GetCellInviteWaitingAccept(this, __playerType);
                    var __cellInviteWaitingAccept = __cellImprint as ZGDfiMenuPanelPlayerSelectCellInviteWaitingAccept;
                    // For waiting invites the player data's context must box a DateTime of the
                    // send time; any other type makes this unboxing cast throw.
                    var __timeSent = (System.DateTime)__playerCellData.dataPlayer.context;
                    var __fromCreatingInviteToAcceptTimeout = __timeSent.AddMilliseconds(30f * 1000f);
                    // Remaining time is the 30-second window minus elapsed time, clamped at zero
                    // and truncated. For example, 12.4 s elapsed gives 17.6, stored as 17, and 40
                    // s elapsed gives -10, clamped to 0.
                    int __remainingSeconds = (int)System.Math.Max(__fromCreatingInviteToAcceptTimeout.Subtract(ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc).TotalSeconds, 0);
                    __cellInviteWaitingAccept.SetData(__playerCellData.dataPlayer, __remainingSeconds);
                    break;

                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteAccepted:
                    __cellImprint = bulderCell.GetCellInviteAccepted(this, __playerType);
                    var __cellInviteAccepted = __cellImprint as ZGDfiMenuPanelPlayerSelectCellInviteAccepted;
                    __cellInviteAccepted.SetData(__playerCellData.dataPlayer);
                    break;

                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.InviteFailed:
                    // This case stores its cell in __cellImprint, which replaces the slot below.
                    __cellImprint = bulderCell.GetCellInviteFailed(this, __playerType);
                    var __cellInviteFailed = __cellImprint as ZGDfiMenuPanelPlayerSelectCellInviteAcceptTimeout;
                    __cellInviteFailed.SetData(__playerCellData.dataPlayer);
                    break;

                case ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.JoistickIco:
                    __cellImprint = bulderCell.GetCellJoystickIcon(this, __playerType);
                    var __cellJoystickIcon = __cellImprint as ZGDfiMenuPanelPlayerSelectCellJoystickIcon;
                    break;

                default:
                    break;
            }

            // Replaces the slot even when no case matched, in which case __cellImprint is still
            // null.
            _tableViewPlayer.ReplaceCell(__playerIndex, __cellImprint);
        }
    }

    /// <summary>
    /// Walks every slot and applies the default opponent type to each one currently showing
    /// opponent select; other cell types are left alone.
    /// </summary>
    public void SetInitialCellOpponentSelectStates()
    {
        for (var __i = 0; __i < numberOfCellsInTableView; __i++)
        {
            var __tableCell = _tableViewPlayer.GetCellAtIndex(__i);
            var __menuCell = __tableCell as ZGDfiMenuPanelPlayerSelectCell;
            if (__menuCell.menuPlayerCellType == ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.OpponentSelect)
            {
                var __cellOpponentSelect = __menuCell as ZGDfiMenuPanelPlayerSelectCellOpponentSelect;
                __cellOpponentSelect.SelectOpponent(_menuOpponentTypeDefault);            
            }
        }
    }

    public void ChangeCharacterIconPlayerName(ZGDfiMenuPlayerType playerType, string playerName)
    {
        var __playerIndex = GetCellPlayerIndex(playerType);
        var __cell = _tableViewPlayer.GetCellAtIndex(__playerIndex);
        var __cellIconCharacter = __cell as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
        __cellIconCharacter.SetPlayerName(playerName);
    }

    /// <summary>
    /// Fetches the character's data from storage, redraws the icon cell for the player's slot and
    /// then tells the delegate which character that player now has.
    /// </summary>
    void UpdatePlayerCell(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType)
    {
        var __dataCharacter = _dataStorageCharacter[characterType];
        var __playerIndex = GetCellPlayerIndex(playerType);
        var __cell = _tableViewPlayer.GetCellAtIndex(__playerIndex);
        var __cellIconCharacter = __cell as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
        __cellIconCharacter.SetDataCharacter(__dataCharacter, IsCurGamer(playerType), GetPlayerName(playerType));
        _playerSelectDelegate.HandleCellDataUpdate(playerType, characterType);
    }

    /// <summary>
    /// Keeps the selection on the local player's slot, calling SelectCellAtIndex only when nothing
    /// is selected or the first selected index differs.
    /// </summary>
    void SelectCurGamerPlayerCell()
    {
        var __playerCurGamer = matchMasterModuleFfa.localPlayers[0];
        var __cellPlayerIndex = GetCellPlayerIndex(__playerCurGamer.playerType);
        if (_tableViewPlayer.selectedCellIndeces.Count > 0)
        {
            var __selectedCellIndex = _tableViewPlayer.selectedCellIndeces[0];
            if (__selectedCellIndex != __cellPlayerIndex)
            {
                _tableViewPlayer.SelectCellAtIndex(__cellPlayerIndex);
            }
        }
        else
        {
            _tableViewPlayer.SelectCellAtIndex(__cellPlayerIndex);
        }
    }

    /// <summary>
    /// Linear scan over the current cells, so it follows replaced cells. It returns the first slot
    /// whose player type matches, or -1 when none does.
    /// </summary>
    int GetCellPlayerIndex(ZGDfiMenuPlayerType playerType)
    {
        var __result = -1;

        for (var __i = 0; __i < numberOfCellsInTableView; __i++)
        {
            var __tableCell = _tableViewPlayer.GetCellAtIndex(__i);
            var __menuCell = __tableCell as ZGDfiMenuPanelPlayerSelectCell;
            if (__menuCell.playerType == playerType)
            {
                __result = __i;
                break;
            }
        }
        return __result;
    }


    #endregion

    #region Methods. Thread: Main. Service character purchase feature


    /// <summary>
    /// Purchases are asynchronous, so this only starts the coroutine and returns at once.
    /// </summary>
    private void TryPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
    {
        StartCoroutine(CoPurchase(playerType, characterType, currencyType));
    }

    /// <summary>
    /// Builds a purchase job from the converted character type, the currency and an empty string,
    /// then yields one frame at a time until the job reports it has fetched. Only a successful job
    /// updates the slot; on failure the cell is left unchanged.
    /// </summary>
    IEnumerator CoPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
    {
        var __jobCharacterPurchase = _jobPurchaseFactory.CreateJobPurchaseCharacter(characterType.ToGpCharacterType(), currencyType, string.Empty);
        __jobCharacterPurchase.Begin();
        while (__jobCharacterPurchase.isFetched == false)
        {
            yield return null;
        }
        if (__jobCharacterPurchase.isSuccessful)
        {
            UpdatePlayerCell(playerType, characterType);
        }
    }

    #endregion

    /// <summary>
    /// Returns false when no match master exists; otherwise compares against local player 0.
    /// </summary>
    bool IsCurGamer(ZGDfiMenuPlayerType playerType)
    {
        var __result = false;

        if (ZGDfiMatchMaster.isExists())
        {
            var __playerCurGamer = matchMasterModuleFfa.localPlayers[0];
            __result = (__playerCurGamer.playerType == playerType);
        }

        return __result;
    }

    /// <summary>
    /// Empty name when no match master exists, so cells can still be drawn outside a match.
    /// </summary>
    string GetPlayerName(ZGDfiMenuPlayerType playerType)
    {
        var __result = string.Empty;
        if (ZGDfiMatchMaster.isExists())
        {
            __result = matchMasterModuleFfa.GetPlayerName(playerType);
        }
        return __result;
    }

    #region invite player id set by server

    /// <summary>
    /// Shows the accepted cell with the player's data in that player's slot; SwitchCell then puts
    /// the selection back on the local player.
    /// </summary>
    public void PerformFriendInviteAccepted(ZGDfiMenuPlayerType playerType, ZGDfiMenuDataPlayer data)
    {
        var __playerIndex = playerType.ToPlayerIndex();
        var __newCell = bulderCell.GetCellInviteAccepted(this, playerType);
        var __cellInviteAccepted = __newCell as ZGDfiMenuPanelPlayerSelectCellInviteAccepted;
        __cellInviteAccepted.SetData(data);
        SwitchCell(__playerIndex, __newCell);
    }

    public void PerformFriendInviteFailedCreator(ZGDfiMenuPlayerType playerType)
    {
        StartCoroutine(CoHandleInviteFailedCreator(playerType));
    }

    public void PerformFriendInviteFailedJoiner(ZGDfiMenuPlayerType playerType, ZGDfiMenuDataPlayer dataPlayer)
    {
        StartCoroutine(CoHandleInviteFailedJoiner(playerType, dataPlayer));
    }

    /// <summary>
    /// After a slot swap the local player's slot is selected again by its ToPlayerIndex position,
    /// so replacing another slot does not leave the table without the current gamer selected.
    /// </summary>
    void SwitchCell(int playerIndex, ZGDfiMenuPanelPlayerSelectCell newCell)
    {
        _tableViewPlayer.ReplaceCell(playerIndex, newCell);
        var __playerCurGamer = matchMasterModuleFfa.localPlayers[0];
        _tableViewPlayer.SelectCellAtIndex(__playerCurGamer.playerType.ToPlayerIndex());
    }

    /// <summary>
    /// Shows the failed cell with no data for two seconds, then returns the slot to opponent
    /// select. It waits one more frame before applying the default opponent to the new cell.
    /// </summary>
    IEnumerator CoHandleInviteFailedCreator(ZGDfiMenuPlayerType playerType)
    {
        var __playerIndex = playerType.ToPlayerIndex();
        ZGDfiMenuPanelPlayerSelectCell __cellImprint = null;
        __cellImprint = bulderCell.GetCellInviteFailed(this, playerType);
        var __cellInviteFailed = __cellImprint as ZGDfiMenuPanelPlayerSelectCellInviteAcceptTimeout;
        __cellInviteFailed.SetData(null);
        SwitchCell(__playerIndex, __cellImprint);
        yield return new WaitForSeconds(2f);
        var __newCellOpponentSelect = bulderCell.GetCellOpponentSelect(this, playerType);
        var __cellOpponentCelect = __newCellOpponentSelect as ZGDfiMenuPanelPlayerSelectCellOpponentSelect;
        SwitchCell(__playerIndex, __newCellOpponentSelect);
        yield return null;
        __cellOpponentCelect.SelectOpponent(_menuOpponentTypeDefault);
    }

    /// <summary>
    /// Same two-second failed display, but the slot then goes back to the accepted cell filled with
    /// the given player data rather than to opponent select.
    /// </summary>
    IEnumerator CoHandleInviteFailedJoiner(ZGDfiMenuPlayerType playerType, ZGDfiMenuDataPlayer dataPlayer)
    {
        var __playerIndex = playerType.ToPlayerIndex();
        ZGDfiMenuPanelPlayerSelectCell __cellImprint = null;
        __cellImprint = bulderCell.GetCellInviteFailed(this, playerType);
        var __cellInviteFailed = __cellImprint as ZGDfiMenuPanelPlayerSelectCellInviteAcceptTimeout;
        __cellInviteFailed.SetData(null);
        SwitchCell(__playerIndex, __cellImprint);
        yield return new WaitForSeconds(2f);
        var __newCellImprint = bulderCell.GetCellInviteAccepted(this, playerType);
        var __cellInviteAccepted = __newCellImprint as ZGDfiMenuPanelPlayerSelectCellInviteAccepted;
        __cellInviteAccepted.SetData(dataPlayer);
        SwitchCell(__playerIndex, __newCellImprint);
        yield return null;
    }

    #endregion

    #region ZGDfiITableViewDataSource methods. Thread: Main.


    /// <summary>
    /// The index maps directly to child order under the "table" transform. Character-icon cells are
    /// reset to no character, with the current-gamer flag and player name refreshed on each
    /// request.
    /// </summary>
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        var __cellTransform = _trTable.transform.GetChild(index);
        var __menuCell = __cellTransform.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectCell>();
        if (__menuCell.menuPlayerCellType == ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon)
        {
            var __cellCharacterIcon = __menuCell as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
            __cellCharacterIcon.SetDataCharacter(null, IsCurGamer(__cellCharacterIcon.playerType), GetPlayerName(__cellCharacterIcon.playerType));
        }
        return __menuCell;
    }

    #endregion

    #region ZGDfiITableViewDataSource members. Thread: Main


    /// <summary>
    /// Read live from the child count, so it changes whenever cells are added or removed under the
    /// table.
    /// </summary>
    public int numberOfCellsInTableView { get { return _trTable.childCount; } }

    #endregion

    #region ZGDfiITableViewDelegate methods. Thread: Main


    /// <summary>
    /// Only the local player's slot may be selected; every other slot refuses selection.
    /// </summary>
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        var __cell = tableView.GetCellAtIndex(index);
        var __cellMenu = __cell as ZGDfiMenuPanelPlayerSelectCell;
        if (IsCurGamer(__cellMenu.playerType))
        {
            shouldBeSelected = true;
        }
        else
        {
            shouldBeSelected = false;
        }
    }

    /// <summary>
    /// Acts only when exactly one cell is selected and reads it as a character-icon cell before
    /// passing player and character to the delegate.
    /// </summary>
    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
        if (tableView.selectedCellIndeces.Count == 1)
        {
            var __cell = tableView.selectedCells[0];
            var __cellCharacterSelect = __cell.gameObject.GetComponent<ZGDfiMenuPanelPlayerSelectCellCharacterIcon>();
            _playerSelectDelegate.HandlePlayerSelect(__cellCharacterSelect.playerType, __cellCharacterSelect.characterType);
        }
    }

    #endregion

    #region ZGDfiIMenuPanelCharacterSelectDelegate methods. Thread: Main

    /// <summary>
    /// Works on the first selected slot, so a selection must exist. It does nothing when the
    /// character is unchanged, which avoids a redundant delegate notification.
    /// </summary>
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {
        var __cellIndex = _tableViewPlayer.selectedCellIndeces[0];
        var __cellCharacterIcon = _tableViewPlayer.GetCellAtIndex(__cellIndex) as ZGDfiMenuPanelPlayerSelectCellCharacterIcon;
        if (__cellCharacterIcon.characterType != characterType)
        {
            var __dataCharacter = _dataStorageCharacter[characterType];
            __cellCharacterIcon.SetDataCharacter(__dataCharacter, IsCurGamer(__cellCharacterIcon.playerType), GetPlayerName(__cellCharacterIcon.playerType));
            _playerSelectDelegate.HandleCellDataUpdate(__cellCharacterIcon.playerType, __dataCharacter.characterType);
        }
    }

    #endregion


    #region ZGDfiIMenuPanelCharacterPurchaseDelegate methods. Thread: Main


    /// <summary>
    /// Forwards straight to TryPurchase, so the purchase runs for whichever player the caller
    /// passes.
    /// </summary>
    public void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
    {
        TryPurchase(playerType, characterType, currencyType);
    }

    #endregion


    #region ZGDfiIMenuPlayerSelectCellFriendInviteDelegate methods. Thread: Main

    /// This method start from user Input
    public void HandleFriendInviteSend(ZGDfiMenuDataPlayer dataPlayer, ZGDfiMenuPlayerType playerType)
    {
        // The waiting cell starts at 30 seconds, the same window used when restoring waiting
        // invites in SetupCellInitialStates. The slot is swapped before the match invite delegate
        // is told to send.
        var __playerIndex = playerType.ToPlayerIndex();
        var __newCell = bulderCell.GetCellInviteWaitingAccept(this, playerType);
        var __cellInviteWaitingAccept = __newCell as ZGDfiMenuPanelPlayerSelectCellInviteWaitingAccept;
        __cellInviteWaitingAccept.SetData(dataPlayer, 30);
        SwitchCell(__playerIndex, __newCell);
        _matchInviteDelegate.HandleFriendInviteSend(dataPlayer, playerType);
    }
    #endregion


}

/*
 * Manages a table of player cells, each holding a player type and a character, and passes player,
 * character and opponent choices between the table and its delegates. The cells are the children
 * of the "table" transform. Start resolves that transform, the character storage and both
 * delegates, so the other members depend on it having run. A single selected cell is reported to
 * the player-select delegate, and character choices are written into the selected cell. Opponent
 * choices can give a cell the random character, or clear it and move the selection back to the
 * local player's cell. GetDataPlayer and GetCurGamerCharacter read the cells' current state back
 * out.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerSelectOld : MonoBehaviour, ZGDfiMenuPanelPlayerSelectCellOpponentDelegate, ZGDfiIMenuPanelCharacterSelectDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    /// <summary>
    /// Placeholder id that GetDataPlayer stores as playerId in every DataPlayer it builds.
    /// </summary>
    public const long friendIdNone = -1;

    #region Editor

    public GameObject goPlayerSelectDelegate;
    public GameObject goPanelCharacterSelect;
    public GameObject goOpponentSelectDelegate;

    #endregion    

    #region Datas

    private ZGDfiIMenuPanelPlayerSelectDelegate _playerSelectDelegate;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;

    public ZGDfiIMenuPanelOpponentSelectDelegate _opponentSelectDelegate;
    
    #endregion

    #region Member

    /// <summary>
    /// Snapshot of one cell: its player type, opponent type, character type and a player id.
    /// </summary>
    internal class DataPlayer
    {
        public ZGDfiMenuPlayerType playerType;
        public ZGDfiMenuOpponentType opponentType;
        public long playerId;
        public ZGDfiMenuCharacterType characterType;

        internal DataPlayer(
            ZGDfiMenuPlayerType playerType, 
            ZGDfiMenuOpponentType opponentType, 
            ZGDfiMenuCharacterType characterType, 
            long playerId)
        {
            this.playerType = playerType;
            this.opponentType = opponentType;
            this.characterType = characterType;
            this.playerId = playerId;
        }
    }
    
    #endregion

    #region Process
    
    public void Start()
    {        
        // The child "table" holds one child transform per cell, and both numberOfCellsInTableView
        // and GetTableViewCell read from it.
        _trTable = gameObject.transform.Find("table");

        GameObject contextGo = GameObject.Find("!context");        
        _dataStorageCharacter = contextGo.GetComponent<ZGDfiMenuDataStorageCharacter>();
        // Cached so that HandleOpponentSelect can give a cell the random character when its
        // opponent becomes AI.
        _dataCharacterRandom = _dataStorageCharacter[ZGDfiMenuCharacterType.Random];

        _tableViewPlayer = GetComponent<ZGDfiTableView>();

        // Both delegates are found on GameObjects assigned in the editor.
        _playerSelectDelegate = goPlayerSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelPlayerSelectDelegate>();

        _opponentSelectDelegate = goOpponentSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelOpponentSelectDelegate>();        
    }
    
    /// <summary>
    /// Looked up through the match master on every access instead of being cached.
    /// </summary>
    private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
    {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>(); }
    }
    
    /// <summary>
    /// When no cell has playerType, GetCellPlayerIndex returns -1 and that index is passed to the
    /// table unchanged.
    /// </summary>
    public void SelectPlayer(ZGDfiMenuPlayerType playerType)
    {             
        int cellIndex = GetCellPlayerIndex(playerType);
        _tableViewPlayer.SelectCellAtIndex(cellIndex);
    }

    /// <summary>
    /// Builds one entry per cell, in table order, using each cell's player and character type.
    /// opponentType stays Unknown unless the cell is a ZGDfiMenuPanelPlayerSelectCellOpponent, and
    /// playerId is always friendIdNone.
    /// </summary>
    public List<DataPlayer> GetDataPlayer()
    {
        List<DataPlayer> lsRes = new List<DataPlayer>();

        for (int i = 0; i < numberOfCellsInTableView; ++i)
        {
            ZGDfiTableViewCell cell = _tableViewPlayer.GetCellAtIndex(i);

            ZGDfiMenuPanelPlayerSelectCellPlayer cp = cell as ZGDfiMenuPanelPlayerSelectCellPlayer;
            DataPlayer dataPlayer = new DataPlayer(cp.playerType, ZGDfiMenuOpponentType.Unknown, cp.characterType, friendIdNone);
            if (cell is ZGDfiMenuPanelPlayerSelectCellOpponent)
            {
                ZGDfiMenuPanelPlayerSelectCellOpponent cellOpp = cell as ZGDfiMenuPanelPlayerSelectCellOpponent;
                dataPlayer.opponentType = cellOpp.opponentType;
            }

            lsRes.Add(dataPlayer);
        }

        return lsRes;
    }

    /// <summary>
    /// Only localPlayers[0] is consulted, and the character is read from the cell whose player type
    /// matches that player.
    /// </summary>
    public ZGDfiMenuCharacterType GetCurGamerCharacter()
    {
        ZGDfiMatchMasterModuleFfa.PlayerData curGamerData = matchMasterModuleFfa.localPlayers[0];
        int cellPlayerIndex = GetCellPlayerIndex(curGamerData.playerType);
        ZGDfiMenuPanelPlayerSelectCellPlayer cellPlayer = _tableViewPlayer.GetCellAtIndex(cellPlayerIndex) as ZGDfiMenuPanelPlayerSelectCellPlayer;
        
        return cellPlayer.characterType;
    }

    /// <summary>
    /// Moves the selection to the cell of localPlayers[0]. A selection is made only when nothing is
    /// selected or when the first selected index is a different cell.
    /// </summary>
    private void SelectCurrGamerPlayerCell()
    {
        ZGDfiMatchMasterModuleFfa.PlayerData localPlayerData = matchMasterModuleFfa.localPlayers[0];

        int cellPlayerIndex = GetCellPlayerIndex(localPlayerData.playerType);

        // explicitly need reset selecting state because that case not supported by super
        if (_tableViewPlayer.selectedCellIndeces.Count > 0)
        {
            int selectedCellIndex = _tableViewPlayer.selectedCellIndeces[0];
            if (selectedCellIndex != cellPlayerIndex)
            {
                _tableViewPlayer.SelectCellAtIndex(cellPlayerIndex);
            }
        }
        else
        {
            _tableViewPlayer.SelectCellAtIndex(cellPlayerIndex);
        }
    }
    
    /// <summary>
    /// Linear scan in which the first cell with a matching playerType wins, and -1 is returned when
    /// none matches. Example: with cells Player0, Player1, Player2 and Player3 in order, Player2
    /// gives 2.
    /// </summary>
    private int GetCellPlayerIndex(ZGDfiMenuPlayerType playerType)
    {
        int res = -1;

        for (int i = 0; i < numberOfCellsInTableView; ++i)
        {
            ZGDfiMenuPanelPlayerSelectCellPlayer cell = _tableViewPlayer.GetCellAtIndex(i) as ZGDfiMenuPanelPlayerSelectCellPlayer;
            if (cell.playerType == playerType)
            {
                res = i;
                break;
            }
        }

        return res;
    }

    private ZGDfiTableView _tableViewPlayer;
    private Transform _trTable;
    private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacterRandom;

    #endregion
    
    #region ZGDfiITableViewDataSource impl
    
    /// <summary>
    /// The cell for an index is the index-th child of the table transform. Its character is reset
    /// to null every time the table asks for it.
    /// </summary>
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {        
        Transform trCell = _trTable.transform.GetChild(index);

        ZGDfiMenuPanelPlayerSelectCellPlayer cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectCellPlayer>();
        cell.SetCharacter(null);

        return cell;
    }
    
    /// <summary>
    /// The cell count is the current number of children under the table transform.
    /// </summary>
    public int numberOfCellsInTableView
    {
        get { return _trTable.childCount; }
    }
    
    #endregion

    #region ZGDfiITableViewDelegate impl
    
    /// <summary>
    /// Every selection attempt is accepted.
    /// </summary>
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        shouldBeSelected = true;
    }
    
    /// <summary>
    /// The delegate is told only when exactly one cell is selected. With zero or several selected
    /// cells nothing is reported.
    /// </summary>
    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {        
        if (tableView.selectedCellIndeces.Count == 1)
        {            
            ZGDfiTableViewCell cell = tableView.selectedCells[0];
            ZGDfiMenuPanelPlayerSelectCellPlayer cp = cell.gameObject.GetComponent<ZGDfiMenuPanelPlayerSelectCellPlayer>();
            
            _playerSelectDelegate.HandlePlayerSelect(cp.playerType, cp.characterType);
        }
    }

    #endregion

    #region ZGDfiIMenuPanelCharacterSelectDelegate impl
    
    /// <summary>
    /// Applies the character to the first selected cell, so at least one cell must be selected.
    /// SetCharacter is called only when the type differs, so choosing the cell's current character
    /// leaves it untouched.
    /// </summary>
    public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
    {        
        int selectedCellIndex = _tableViewPlayer.selectedCellIndeces[0];
        ZGDfiMenuPanelPlayerSelectCellPlayer cell = _tableViewPlayer.GetCellAtIndex(selectedCellIndex) as ZGDfiMenuPanelPlayerSelectCellPlayer;
        if (cell.characterType != characterType)
        {
            ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = _dataStorageCharacter[characterType];
            cell.SetCharacter(dataCharacter);
        }
    }

    /// <summary>
    /// The opponent delegate is told first, then the cell at index is adjusted. AI gives the cell
    /// the random character. None clears the character and returns the selection to the local
    /// player's cell. Friend, FriendRandom and any other value leave the cell as it is.
    /// </summary>
    public void HandleOpponentSelect(int index, ZGDfiMenuOpponentType opponentType)
    {
        _opponentSelectDelegate.HandleOpponentSelect(opponentType);
        ZGDfiMenuPanelPlayerSelectCellPlayer playerCell = _tableViewPlayer.GetCellAtIndex(index) as ZGDfiMenuPanelPlayerSelectCellPlayer;
        switch (opponentType)
        {
            case ZGDfiMenuOpponentType.AI:
                playerCell.SetCharacter(_dataCharacterRandom);
                break;
            
            case ZGDfiMenuOpponentType.None:
                playerCell.SetCharacter(null);

                // Cleared here so that selection does not stay on a cell that no longer has an
                // opponent.
                SelectCurrGamerPlayerCell();
                break;
            
            case ZGDfiMenuOpponentType.Friend:
                break;                        
            
            case ZGDfiMenuOpponentType.FriendRandom:
                break;

            default:
                break;
        }
    }
    
    #endregion
}

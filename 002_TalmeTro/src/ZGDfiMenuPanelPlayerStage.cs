/*
 * Feeds a table of player-stage cells from a fixed in-code list of four players, each with a type,
 * stage and display name. The cells are the children of the "table" child, and cell i shows list
 * entry i. Every selection is refused, so the table only displays data. ReloadDataAndSelectDefault
 * does nothing here.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerStage : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate {
    private Transform _trTable;

    /// <summary>
    /// Entries that set no playerStageType get that enum's default value. An index past the fourth
    /// entry makes the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    private readonly IList<DataPlayer> _dataStoragePlayer = new List<DataPlayer> {
        new DataPlayer {
            playerType = ZGDfiMenuPlayerType.Player0,
            playerStageType = ZGDfiMenuPlayerStageType.BoostSelect,
            playerName = "Alex M."
        },
        new DataPlayer {
            playerType = ZGDfiMenuPlayerType.Player1, playerName = "Sam K."
        },
        new DataPlayer {
            playerType = ZGDfiMenuPlayerType.Player2, playerName = "Jordan P."
        },
        new DataPlayer {
            playerType = ZGDfiMenuPlayerType.Player3,
            playerStageType = ZGDfiMenuPlayerStageType.BoostSelect,
            playerName = "Robin T."
        }
    };

    /// <summary>
    /// The match master is found again on every access.
    /// </summary>
    private ZGDfiMatchMasterModuleBoost matchMasterModuleFfa {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleBoost>(); }
    }


    public void Start() {
        _trTable = gameObject.transform.Find("table");
    }

    public void ReloadDataAndSelectDefault(ZGDfiMenuCharacterType characterType) {
    }

    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index) {
        var trCell = _trTable.transform.GetChild(index);
        var cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPlayerStageCell>();
        var dataPlayer = _dataStoragePlayer[index];
        cell.SetData(dataPlayer);
        return cell;
    }

    public int numberOfCellsInTableView {
        get { return _trTable.childCount; }
    }

    /// <summary>
    /// Refusing every cell keeps the table from taking any selection.
    /// </summary>
    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected) {
        shouldBeSelected = false;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView) {
    }

    #region struct ZGDfiMenuPanelPlayerStage

    public struct DataPlayer {
        public ZGDfiMenuPlayerType playerType;
        public ZGDfiMenuPlayerStageType playerStageType;
        public string playerName;
    }

    #endregion
}

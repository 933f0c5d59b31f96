/*
 * Friend invite panel that acts as data source and delegate for the ZGDfiTableView on the same
 * object. ReloadData swaps in a list of cell data and reloads the table, and the panel then
 * reports one cell per entry. Empty entries get blank cells, and Data entries get invite cells
 * built with this panel as their delegate. Invites from those cells are relayed to the delegate
 * component that Awake finds on goPanelFriendInviteDelegate.
 */
using System.Collections.Generic;

using UnityEngine;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiMenuPanelFriendInvite : MonoBehaviour, ZGDfiIMenuPanelFriendInviteDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    #region PlayerBehaviorOnInspector

    public ZGDfiMenuPanelFriendViewBulderCell builderCell;
    public GameObject goPanelFriendInviteDelegate;

    #endregion

    #region Constant Fields

    const int _outerGroupIndex = 1;

    #endregion

    #region Fields

    private ZGDfiIMenuPanelFriendInviteDelegate _friendInviteDelegate;
    private ZGDfiTableView _tableView;

    private List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> _dataList = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();

    #endregion

    public void Awake()
    {
        _tableView = GetComponent<ZGDfiTableView>();

        _friendInviteDelegate = goPanelFriendInviteDelegate.TryGetScriptOfType<ZGDfiIMenuPanelFriendInviteDelegate>();
    }

    public void ReloadData(List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> dataList)
    {
        // Keeps the caller's list itself rather than a copy, so later changes to that list appear
        // on the next reload.
        _dataList = dataList;
        _tableView.Reload();
    }

    #region ZGDfiITableViewDataSource implementation

    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        ZGDfiTableViewCell cell = null;

        var cellData = _dataList[index];
        switch (cellData.dataFriendCellType)
        {
            case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Unknown:
                break;
            case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty:
                cell = builderCell.GetFriendEmptyCell(index, cellData);
                break;
            case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data:
                cell = builderCell.GetFriendMatchInviteCell(this, index, cellData);
                break;
        }

        // Each cell is renamed by its position; for example, index 3 becomes friend_cell3.
        cell.name = string.Format("friend_cell{0}", index);

        return cell;
    }

    public int numberOfCellsInTableView
    {
        get
        {
            return _dataList.Count;
        }
    }

    #endregion

    #region ZGDfiITableViewDelegate implementation

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        // Every cell is allowed to be selected.
        shouldBeSelected = true;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
    }

    #endregion

    #region ZGDfiIMenuPanelFriendInviteDelegate implementation

    /// <summary>
    /// Called by the invite cells; the friend is passed on unchanged.
    /// </summary>
    public void HandleFriendInvite(ZGDfiMenuJobGetFriends.DataFriend dataFriend)
    {
        _friendInviteDelegate.HandleFriendInvite(dataFriend);
    }

    #endregion
}

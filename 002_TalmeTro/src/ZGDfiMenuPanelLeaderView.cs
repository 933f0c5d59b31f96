/*
 * Feeds a leaderboard table. ReloadData resets the draggable panel's scroll position, swaps in the
 * new list and reloads the table, which is then served rows through numberOfCellsInTableView and
 * GetTableViewCell. Each row's cell type picks which builder method creates it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeaderView")]
internal class ZGDfiMenuPanelLeaderView : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    public ZGDfiMenuPanelLeaderViewBulderCell builderCell;

    private ZGDfiTableView _tableView;
    
    private List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> _dataList = new List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData>();

    public void Awake()
    {
        _tableView = GetComponent<ZGDfiTableView>();
    }

    /// <summary>
    /// Resetting the drag position first stops the reloaded rows from showing at the old scroll
    /// offset.
    /// </summary>
    public void ReloadData(List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> dataList)
    {
        UIDraggablePanel dragPanel = GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
        
        _dataList = dataList;
        _tableView.Reload();
    }

    public void OnClick()
    {

    }

    #region ZGDfiTableViewDataSource
    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        ZGDfiTableViewCell cell = null;

        var cellData = _dataList[index];

        switch (cellData.dataLeaderCellType)
        {
            case ZGDfiMenuPanelLeaderGenericCell.DataLeaderCellType.Unknown:
                break;
            case ZGDfiMenuPanelLeaderGenericCell.DataLeaderCellType.Empty:
                cell = builderCell.GetLeaderEmptyCell(index, cellData);
                break;

            case ZGDfiMenuPanelLeaderGenericCell.DataLeaderCellType.Data:
                cell = builderCell.GetLeaderDataCell(index, cellData);
                break;
                
        }

        // Names each cell by its index, e.g. index 3 gives friend_cell3.
        cell.name = string.Format("friend_cell{0}", index);

        return cell;
    }

    public int numberOfCellsInTableView
    {
        get
        {
            // Counts padding rows as well as data rows.
            return _dataList.Count;
        }
    }

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        // Every row may be selected, Empty padding rows included.
        shouldBeSelected = true;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
    }

    #endregion
}

/*
 * Feeds the league table. ReloadData resets the draggable panel's scroll, swaps in the
 * controller's list and reloads the table, which gets its row count and cells from here.
 * GetTableViewCell routes each row by cell type to the builder, which instantiates the matching
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueView")]
internal class ZGDfiMenuPanelLeagueView : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    public ZGDfiMenuPanelLeagueViewBulderCell builderCell;

    private ZGDfiTableView _tableView;

    private List<ZGDfiMenuPanelLeagueGenericCell.CellData> _dataList = new List<ZGDfiMenuPanelLeagueGenericCell.CellData>();

    public void Awake()
    {
        _tableView = GetComponent<ZGDfiTableView>();
    }

    public void ReloadData(List<ZGDfiMenuPanelLeagueGenericCell.CellData> dataList)
    {
        // Resets the scroll before the swap so the reloaded rows start from the reset position.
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

        // The index must fall within the current list, because the row count is reported from the
        // same list.
        var cellData = _dataList[index];

        switch (cellData.cellType)
        {
            case ZGDfiMenuPanelLeagueGenericCell.DataCellType.Unknown:
                break;
            case ZGDfiMenuPanelLeagueGenericCell.DataCellType.Empty:
                cell = builderCell.GetLeagueEmptyCell(index, cellData);
                break;

            case ZGDfiMenuPanelLeagueGenericCell.DataCellType.Data:
                cell = builderCell.GetLeagueDataCell(index, cellData);
                break;
                
        }

        // Names the cell by its index, e.g. index 0, the top Empty row, becomes friend_cell0.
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

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        // Any row may be selected, padding included.
        shouldBeSelected = true;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
    }

    #endregion
}

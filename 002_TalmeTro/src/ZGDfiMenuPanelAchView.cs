/*
 * Displays achievement cells in a two-dimensional table whose columns are achievement types and
 * whose rows are the entries in each type's list. ReloadData stores a new type-to-list dictionary
 * and reloads the table inside a coroutine while a loading indicator is held. The table then calls
 * back here for column counts, row counts and cells. Each built cell gets this view as its
 * delegate, so a reward request from a cell is passed on to the delegate found on
 * goPanelAchViewDelegate. UpdateCell refreshes one existing cell in place by searching the table
 * for a matching id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

class ZGDfiMenuPanelAchView : MonoBehaviour, ZGDfiIMenuPanelAchViewDelegate, ZGDfiI2DTableViewDataSource, ZGDfiI2DTableViewDelegate
{
    public ZGDfiMenuPanelAchViewBulderCell builderCell;

    public GameObject goPanelAchViewDelegate;

    private ZGDfiIMenuPanelAchViewDelegate _panelAchViewDelegate;
    private ZGDfi2DTableView _tableView;

    /// <summary>
    /// Starts empty, so the table reports zero columns until the first reload; each reload replaces
    /// it as a whole rather than merging.
    /// </summary>
    private Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>> _data = new Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>>();
    
    public void Awake()
    {
        this._tableView = GetComponent<ZGDfi2DTableView>();
        // Resolved once here; HandleGetReward forwards through this delegate.
        this._panelAchViewDelegate = goPanelAchViewDelegate.TryGetScriptOfType<ZGDfiIMenuPanelAchViewDelegate>();
    }

    public void ReloadData(Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>> data)
    {
        StartCoroutine(CoReloadData(data));
    }

    private IEnumerator CoReloadData(Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>> data)
    {
        // The indicator is retained before the first yield and released only after the reload and
        // a further frame, so it covers both steps.
        TalmeTro.ZActivityUtility.RetainActivity(this, TalmeTro.ZLocUtility.String("activity_view_message_loading"));
        yield return null;

        //? Fix position for dragg panel
        var draggablePanel = GetComponent<UIDraggablePanel>();
        draggablePanel.ResetPosition();

        // The data is swapped before Reload so that the table's data-source callbacks read the new
        // dictionary.
        this._data = data;
        this._tableView.Reload();
        yield return null;

        TalmeTro.ZActivityUtility.ReleaseActivity(this);
    }

    public void UpdateCell(string achId, ZGDfiDataMission dataMission)
    {
        ZGDfiMenuPanelAchViewCell achViewCell = this.GetAchViewCell(achId);
        achViewCell.SetData(dataMission);
    }

    private ZGDfiMenuPanelAchViewCell GetAchViewCell(string achId)
    {
        ZGDfiMenuPanelAchViewCell achViewCell = null;
        // The outer loop walks columns and the inner loop walks the rows of that column; when no
        // cell has the id, null is returned.
        for (int tableViewRowCount = 0; tableViewRowCount < numberOfColumnsInTableView; tableViewRowCount++)
        {
            for (int tableViewColumnCount = 0; tableViewColumnCount < GetNumberOfCellsInColumn(tableViewRowCount); tableViewColumnCount++)
            {
                var tableCell = _tableView.GetCellAtIndexPath(new IndexPath(tableViewRowCount, tableViewColumnCount));
                var achCell = tableCell as ZGDfiMenuPanelAchViewCell;
                if (achCell != null && achCell.id == achId)
                {
                    achViewCell = achCell;
                    break;
                }
            }
        }
        return achViewCell;
    }

    #region ZGDfiI2DTableViewDataSource members
    public int numberOfColumnsInTableView
    {
        // One column per dictionary key, so Soft and Hard give two columns.
        get { return this._data.Keys.Count; }
    }

    public int GetNumberOfCellsInColumn(int columnIndex)
    {
        // Every column reports the Soft list's length, which relies on the caller padding all
        // lists to equal length with Empty cells; a dictionary without a Soft key throws here.
        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> listAch = this._data[ZGDfiAchType.Soft];
        return listAch.Count;
    }

    #endregion

    #region ZGDfiI2DTableViewDataSource members

    public ZGDfi2DTableViewCell GetTableViewCellForRowAtIndexPath(ZGDfi2DTableView tableView, IndexPath indexPath)
    {
        ZGDfi2DTableViewCell result = null;

        // The column index is cast directly to the enum, so column order follows the enum's
        // numeric values, not the dictionary's order.
        ZGDfiAchType achType = (ZGDfiAchType)indexPath.column;
        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> listAch = this._data[achType];
        ZGDfiMenuPanelAchViewGenericCell.AchCellData achCellData = listAch[indexPath.row];

        switch (achCellData.dataAchCellType)
        {
            case ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.Empty:
                result = this.builderCell.GetAchDataEmptyCell(indexPath);
                break;

            case ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.DataMaxGrade0Cell:
                result = this.builderCell.GetAchDataMaxGrade0Cell(indexPath, achCellData);
                break;

            case ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.DataMaxGrade2Cell:
                result = this.builderCell.GetAchDataMaxGrade2Cell(indexPath, achCellData);
                break;
        }

        // Wiring each cell back to this view routes its reward request through HandleGetReward
        // below.
        ZGDfiMenuPanelAchViewGenericCell achViewGenericCell = result as ZGDfiMenuPanelAchViewGenericCell;
        achViewGenericCell.panelAchViewDelegate = this;
        result.name = string.Format("ach_cell_{0}", indexPath);
        return result;
    }

    #endregion

    #region ZGDfiI2DTableViewDelegate members
    public void OnTrySelectCell(ZGDfi2DTableView tableView, IndexPath indexPath, out bool shouldBeSelected)
    {
        // Every cell may be selected; selection changes trigger nothing.
        shouldBeSelected = true;
    }

    public void OnDidTableChangeSelection(ZGDfi2DTableView tableView)
    {
        
    }
	#endregion

	/// <summary>
	/// Passes a cell's reward request on unchanged to the delegate resolved in Awake.
	/// </summary>
	public void HandleGetReward(string id)
	{
		this._panelAchViewDelegate.HandleGetReward(id);	
	}
}

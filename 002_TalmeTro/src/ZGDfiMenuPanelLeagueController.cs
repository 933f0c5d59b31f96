/*
 * Drives the league panel. ReloadData starts a coroutine that runs the league-players job, polls
 * it every frame and, on success, builds a cell list and passes it to panelLeagueView. The list
 * opens with one Empty row, then one Data row per player, then Empty rows up to five in total.
 * Showing and hiding the panel switch the text-clipping camera on and off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueController")]
internal class ZGDfiMenuPanelLeagueController : ZGDfiMenuPanelBaseController
{
    public override ZGDfiMenuPanelType panelType
    {
        get
        {
            return ZGDfiMenuPanelType.League;
        }
    }

    protected override Vector3 anchorOffsetActive
    {
        get { return new Vector2(-0.055f, -0.6f); }
    }
    protected override Vector3 anchorOffsetPassive
    {
        get { return new Vector2(-55.055f, -0.6f); }
    }

    protected override Vector3 localPosActive
    {
        get { return new Vector3(-164f, 150f); }
    }
    protected override Vector3 localPosPassive
    {
        get { return new Vector3(-10164f, 150f); }
    }

    /// <summary>
    /// Minimum rows, counting the leading Empty row; with four or more players no padding is added.
    /// </summary>
    private const int maxVisibleEntriesCount = 5;

    public Transform trCameraClippingText;
    
    public ZGDfiMenuPanelLeagueView panelLeagueView;

    private List<ZGDfiMenuPanelLeagueGenericCell.CellData> _dataList = new List<ZGDfiMenuPanelLeagueGenericCell.CellData>();

    protected override void DoStart()
    {
    }

    protected override void DoShow(object context)
    {
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, true);
    }

    protected override void DoHide()
    {
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, false);
    }
    
    public void ReloadData()
    {
        StartCoroutine(CoGetLeague());
    }

    private IEnumerator CoGetLeague()
    {
        ZGDfiMenuJobGetLeaguePlayers jobGetLeaguePlayers = new ZGDfiMenuJobGetLeaguePlayers();
        jobGetLeaguePlayers.Begin();

        // Polls once per frame; if the job fails, nothing is rebuilt and the old rows stay.
        while (!jobGetLeaguePlayers.isFetched)
        {
            yield return null;
        }

        if (jobGetLeaguePlayers.isSuccessful)
        {
            DoReloadData(jobGetLeaguePlayers.ans.dataPlayers);
        }
    }

    /// <summary>
    /// Stores the list and then passes the same instance to the view, so _dataList and the view
    /// share it.
    /// </summary>
    private void DoReloadData(List<DataLeaguePlayer> dataLeague)
    {
        _dataList = GetDataList(dataLeague);
        panelLeagueView.ReloadData(_dataList);
    }

    private List<ZGDfiMenuPanelLeagueGenericCell.CellData> GetDataList(List<DataLeaguePlayer> dataFriends)
    {
        List<ZGDfiMenuPanelLeagueGenericCell.CellData> out_dataList = new List<ZGDfiMenuPanelLeagueGenericCell.CellData>();

        // Example: 2 players give the top Empty row, 2 Data rows, then 2 Empty rows to reach 5; 0
        // players give 5 Empty rows.
        out_dataList.Add(new ZGDfiMenuPanelLeagueGenericCell.CellData(ZGDfiMenuPanelLeagueGenericCell.DataCellType.Empty, null)); // top
        if (dataFriends.Count > 0)
        {
            PopupDataList(out_dataList, dataFriends);
        }

        // add missing cards
        if (out_dataList.Count < maxVisibleEntriesCount)
        {
            for (int i = out_dataList.Count; i < maxVisibleEntriesCount; i++)
            {
                out_dataList.Add(new ZGDfiMenuPanelLeagueGenericCell.CellData(ZGDfiMenuPanelLeagueGenericCell.DataCellType.Empty, null));
            }
        }

        return out_dataList;
    }

    private void PopupDataList(List<ZGDfiMenuPanelLeagueGenericCell.CellData> listCellData, List<DataLeaguePlayer> dataLeaders)
    {
        // Keeps the player order from the job. Each Data cell carries the DataLeaguePlayer itself
        // as content, and the cell builder casts it back.
        foreach (var dataLeader in dataLeaders)
        {
            ZGDfiMenuPanelLeagueGenericCell.CellData cellData = new ZGDfiMenuPanelLeagueGenericCell.CellData(ZGDfiMenuPanelLeagueGenericCell.DataCellType.Data, dataLeader);
            listCellData.Add(cellData);
        }
    }
}

/*
 * Drives the leaderboard panel. ReloadData starts a coroutine for the chosen board type, and the
 * coroutine runs a fetch job and polls it every frame. On success the returned leaders become cell
 * data, padded with Empty rows, and go to panelLeaderView. Showing and hiding the panel switch the
 * text-clipping camera on and off, and _dataList keeps the same list instance the view receives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeaderController")]
internal class ZGDfiMenuPanelLeaderController : ZGDfiMenuPanelBaseController
{
    public override ZGDfiMenuPanelType panelType
    {
        get
        {
            return ZGDfiMenuPanelType.Leader;
        }
    }

    protected override Vector3 anchorOffsetActive
    {
        get { return new Vector2(-0.055f, -0.6f); }
    }
    /// <summary>
    /// The passive offset differs from the active one only in x, shifted by 55. The passive local
    /// position below is shifted by 10000 in x, with y unchanged.
    /// </summary>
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
    /// Minimum row count of a built list; shorter results are filled up to it with Empty cells.
    /// </summary>
    private const int maxVisibleEntriesCount = 5;

    public Transform trCameraClippingText;
    
    public ZGDfiMenuPanelLeaderView panelLeaderView;

    private List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> _dataList = new List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData>();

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
    
    /// <summary>
    /// A leader type other than Global or Friend starts nothing and leaves the current list shown.
    /// </summary>
    public void ReloadData(ZGDfiMenuLeaderType leaderType)
    {
        switch (leaderType)
        {
            case ZGDfiMenuLeaderType.Global:
                StartCoroutine(CoGetLeadersGlobal());
                break;

            case ZGDfiMenuLeaderType.Friend:
                StartCoroutine(CoGetLeadersFriend());
                break;
        }
        
    }

    private IEnumerator CoGetLeadersGlobal()
    {
        ZGDfiMenuJobGetLeadersGlobal jobGetLeaders = new ZGDfiMenuJobGetLeadersGlobal();
        jobGetLeaders.Begin();

        // Checks once per frame until the job reports fetched; a failed job leaves the previous
        // list in place.
        while (!jobGetLeaders.isFetched)
        {
            yield return null;
        }

        if (jobGetLeaders.isSuccessful)
        {
            DoReloadData(jobGetLeaders.ans.dataLeaders);
        }
    }

    private IEnumerator CoGetLeadersFriend()
    {
        ZGDfiMenuJobLeadersFriend jobGetLeaders = new ZGDfiMenuJobLeadersFriend();
        jobGetLeaders.Begin();

        while (!jobGetLeaders.isFetched)
        {
            yield return null;
        }

        if (jobGetLeaders.isSuccessful)
        {
            DoReloadData(jobGetLeaders.ans.dataLeaders);
        }
    }

    private void DoReloadData(List<DataLeader> dataLeaders)
    {
        _dataList = GetDataList(dataLeaders);
        panelLeaderView.ReloadData(_dataList);
    }

    /// <summary>
    /// Example: 2 leaders give 2 Data cells then 3 Empty ones; 7 leaders give 7 Data cells and no
    /// padding.
    /// </summary>
    private List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> GetDataList(List<DataLeader> dataFriends)
    {
        List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> out_dataList = new List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData>();

        if (dataFriends.Count > 0)
        {
            PopupDataList(out_dataList, dataFriends);
        }

        // add missing cards
        if (out_dataList.Count < maxVisibleEntriesCount)
        {
            for (int i = out_dataList.Count; i < maxVisibleEntriesCount; i++)
            {
                out_dataList.Add(new ZGDfiMenuPanelLeaderGenericCell.LeaderCellData(ZGDfiMenuPanelLeaderGenericCell.DataLeaderCellType.Empty, null));
            }
        }

        return out_dataList;
    }

    private void PopupDataList(List<ZGDfiMenuPanelLeaderGenericCell.LeaderCellData> listCellData, List<DataLeader> dataLeaders)
    {
        // Keeps the order of dataLeaders, so rows appear in the order the job returned them.
        foreach (var dataLeader in dataLeaders)
        {
            ZGDfiMenuPanelLeaderGenericCell.LeaderCellData cellData = new ZGDfiMenuPanelLeaderGenericCell.LeaderCellData(ZGDfiMenuPanelLeaderGenericCell.DataLeaderCellType.Data, dataLeader);
            listCellData.Add(cellData);
        }
    }
}

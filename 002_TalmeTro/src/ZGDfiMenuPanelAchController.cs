using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using JalriNor.Unity3d;

/// <summary>
/// Achievements panel with a Soft column and a Hard column. It forwards reward claims to the
/// delegate object set in the scene.
/// </summary>
class ZGDfiMenuPanelAchController : ZGDfiMenuPanelBaseController, ZGDfiIMenuPanelAchViewDelegate
{
    private const int maxVisibleEntriesCount = 5;

    public Transform trCameraClippingText;
    public ZGDfiMenuPanelAchView panelAchView;
    public GameObject goPanelAchViewDelegate;

    /// <summary>
    /// Delegate
    /// </summary>
    private ZGDfiIMenuPanelAchViewDelegate _panelAchViewDelegate;

    /// <summary>
    /// Menu Panel
    /// </summary>
    public override ZGDfiMenuPanelType panelType
    {
        get { return ZGDfiMenuPanelType.Ach; }
    }
    protected override Vector3 anchorOffsetActive
    {
        // The passive offsets put the panel far off screen, so hiding it is a plain move.
        get { return new Vector2(-0.055f, -0.6f); }
    }

    protected override Vector3 anchorOffsetPassive
    {
        get { return new Vector2(-55.055f, -0.6f); }
    }

    protected override Vector3 localPosActive
    {
        get { return new Vector3(-164, 150); }
    }

    protected override Vector3 localPosPassive
    {
        get { return new Vector3(-10164, 150); }
    }

    //? Protected methods
    protected override void DoStart()
    {
        _panelAchViewDelegate = goPanelAchViewDelegate.TryGetScriptOfType<ZGDfiIMenuPanelAchViewDelegate>();
    }
    protected override void DoShow(object context)
    {
        //? Enable camera rendering text 2D
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, true);
        ReloadData();
    }
    protected override void DoHide()
    {
        //? Disable camera rendering text 2D
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, false);
    }

    //? Utility members
    private Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>> _data = new Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>>();
    private void ReloadData()
    {
        // A fresh dictionary on every show, because data.Add in PopupMissionsType would throw on a
        // duplicate key.
        this._data = new Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>>();

        PopupMissionsType(_data, ZGDfiAchType.Soft);
        PopupMissionsType(_data, ZGDfiAchType.Hard);

        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> sectionA = _data[ZGDfiAchType.Soft];
        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> sectionB = _data[ZGDfiAchType.Hard];
        
        // In order to equalize counts between sections, find which one is bigger. 
        // The shorter one should be filled up with Empty cells.
        int sectionsMaxCount = System.Math.Max(sectionA.Count, sectionB.Count);
        // When both counts are equal, sectionB is chosen and the check below adds nothing. For
        // example, counts of 3 and 5 get 2 Empty cells added to the 3-entry list.
        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> shorterSection = (sectionA.Count < sectionsMaxCount) ? sectionA : sectionB;
        
        if (shorterSection.Count < sectionsMaxCount)
        {
            for (int extraFillUpCounter = shorterSection.Count; extraFillUpCounter < sectionsMaxCount; extraFillUpCounter++)
                shorterSection.Add(new ZGDfiMenuPanelAchViewGenericCell.AchCellData(ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.Empty, null));
        }

        // The view reads its row count from the Soft list only, so both lists must be the same
        // length by this point.
        panelAchView.ReloadData(_data);
    }
    /// <summary>
    /// Finds missions of a particular type and adds them to the dictionary which may be fed to ReloadData()
    /// </summary>
    /// <param name="data"> Dictionary with keys - achievement types and values - list of corresponding cell data </param>
    /// <param name="achType"> The achievement type function is supposed to look for </param>
    private static void PopupMissionsType(Dictionary<ZGDfiAchType, List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>> data, ZGDfiAchType achType)
    {
        List<ZGDfiMenuPanelAchViewGenericCell.AchCellData> listDataAch = new List<ZGDfiMenuPanelAchViewGenericCell.AchCellData>();

        // Get incomplete missions so they don't disappear from view after completing them
        List<ZGDfiMission> achListIncomplete = JalriNor.Skeleton.ZScriptEgoist<ZGDfiAchManager>.sharedInstance.achList.FindAll((item) => item.context.Equals(achType) && !item.isClosed);
        PopupMissions(listDataAch, achListIncomplete);

        // Check completed missions + others that are not going to change
        List<ZGDfiMission> achListClosed = JalriNor.Skeleton.ZScriptEgoist<ZGDfiAchManager>.sharedInstance.achList.FindAll((item) => item.context.Equals(achType) && item.isClosed == true);
        PopupMissions(listDataAch, achListClosed);

        // Add a completed group of achievements to global dictionary
        data.Add(achType, listDataAch);
    }
    private static void PopupMissions(ICollection<ZGDfiMenuPanelAchViewGenericCell.AchCellData> listDataAch, IEnumerable<ZGDfiMission> listTarget)
    {
        foreach (var Mission in listTarget)
        {
            ZGDfiDataMission dataMission = GetDataAch(Mission);
            listDataAch.Add(new ZGDfiMenuPanelAchViewGenericCell.AchCellData(GetDataAchCellType(Mission), dataMission));
        }
    }
    private static ZGDfiDataMission GetDataAch(ZGDfiMission mission)
    {
        return new ZGDfiDataMission(mission.id,
            mission.context,
            mission.missionMode.missionModeType,
            mission.missionMode.maxGrade,
            mission.missionMode.curGrade,
            mission.missionMode.descriptionKey,
            mission.missionMode.reqCounter,
            mission.missionMode.curCounter,
            mission.missionMode.rewards,
            mission.isComplete, 
            mission.isClosed);
    }

    private static ZGDfiMenuPanelAchViewGenericCell.DataAchCellType GetDataAchCellType(ZGDfiMission Mission)
    {
        // Only maxGrade 2 gets the graded cell; every other value uses the grade-0 layout.
        ZGDfiMenuPanelAchViewGenericCell.DataAchCellType achCellType = Mission.missionMode.maxGrade == 2 ? ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.DataMaxGrade2Cell : ZGDfiMenuPanelAchViewGenericCell.DataAchCellType.DataMaxGrade0Cell;
        return achCellType;
    }
	
    /// <summary>
    /// Rewards are granted first, and then the mission is read again so that the cell shows its
    /// updated claimed state.
    /// </summary>
    public void HandleGetReward(string achId)
    {
        JalriNor.Skeleton.ZScriptEgoist<ZGDfiAchManager>.sharedInstance.GiveAchRewards(achId);

        ZGDfiMission mission = JalriNor.Skeleton.ZScriptEgoist<ZGDfiAchManager>.sharedInstance.achList.FirstOrDefault(item => item.id == achId);

        ZGDfiDataMission missionData = GetDataAch(mission);
        panelAchView.UpdateCell(achId, missionData);

        this._panelAchViewDelegate.HandleGetReward(achId);
    }
}

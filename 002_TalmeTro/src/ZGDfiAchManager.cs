using System.Collections.Generic;
using System.Linq;

using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro;

/// <summary>
/// The achievements: one mission per entry of the game data "ach", each counting from the progress
/// kept in the profile's "aches". Soft or hard (the entry's ach_soft) is the mission's context.
/// </summary>
class ZGDfiAchManager : ZScriptGlob<ZGDfiAchManager>, ZGDfiIMissionOwner
{
	readonly List<ZGDfiMission> _achList = new List<ZGDfiMission>();
	readonly ZGDfiMissionController _missionController = new ZGDfiMissionController();
	readonly ZGDfiMissionBuilder _missionBuilder = new ZGDfiMissionBuilder();

	public List<ZGDfiMission> achList
	{
		get { return _achList; }
	}

	protected override void DoPostLoad()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
	}

	/// <summary>
	/// Pays the rewards of the achievement's completed grade and moves it to the next grade, or
	/// closes it after the last one.
	/// </summary>
	public void GiveAchRewards(string achId)
	{
		ZGDfiMission ach = _achList.First(item => item.id == achId);
		_missionController.GiveMissionRewards(ach, ach.missionMode.rewards);
		_missionController.UpgradeMission(ach, ZDataUtility.GetData(ZDataKey.dataAchieve).GetValue<ZSection>(achId));
		if (ach.isClosed) {
			ach.End();
		}
		SaveMissionData(ach);
	}

	void OnProfileChanged(ZProfile profile)
	{
		foreach (ZGDfiMission ach in _achList) {
			if (ach.isBegun) {
				ach.End();
			}
		}
		_achList.Clear();

		if (profile != null) {
			ZSection dataAches = ZDataUtility.GetData(ZDataKey.dataAchieve);
			foreach (string achId in dataAches.allKeys) {
				ZSection dataAch = dataAches.GetValue<ZSection>(achId);
				ZSection achData = profile.GetAchDataSection(achId);
				int curGrade = achData != null ? achData.GetValue<int>("cur_grade") : 0;
				int curCounter = achData != null ? achData.GetValue<int>("cur_counter") : 0;
				bool isClosed = achData != null && achData.GetValue<bool>("is_closed");
				ZGDfiAchType achType = dataAch.HasValue<bool>(ZDataKey.achSoft) && dataAch.GetValue<bool>(ZDataKey.achSoft) ? ZGDfiAchType.Soft : ZGDfiAchType.Hard;

				ZGDfiMission ach = _missionBuilder.GetMission(this, achId, achType, dataAch, curGrade, curCounter, isClosed);
				if (!isClosed) {
					ach.Begin();
				}
				_achList.Add(ach);
			}
		}
	}

	public void SaveMissionData(ZGDfiMission mission)
	{
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile) {
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.SetAchData(mission.id, mission.missionMode.curGrade, mission.missionMode.curCounter, mission.isClosed);
		}
	}

	public void HandleMissionGradeComplete(string missionId, int curGrade)
	{
		ZGDfiMission ach = _achList.FirstOrDefault(item => item.id == missionId);
		if (ach != null) {
			if (!ach.isComplete) {
				ach.SetIsComplete();
			}
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAchGradeComplete.Invoke(missionId, curGrade);
		}
	}
}

/*
 * Keeps one daily mission active for the current profile. When the profile changes, it either
 * rebuilds the saved mission from the stored grade, counter and closed flag, or picks a new random
 * one. When the activation process ends, it records history and picks again. Before each switch it
 * ends the previous mission if it has begun, and only then begins the new one. Progress comes back
 * through the owner callbacks: modes call HandleMissionGradeComplete and SaveMissionData, while
 * GiveReward pays out, upgrades and persists. ZGDfiMission ties an id to a counter, which listens
 * to game events, and a mode, which holds the grade and counter numbers.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro;

class ZGDfiDailyMissionManager : ZScriptGlob<ZGDfiDailyMissionManager>, ZGDfiIMissionOwner {

	/// <summary>
	/// Time delta stored for the first mission of a profile, when history is empty; later missions
	/// use mission1TimeDelta, which is twice this value.
	/// </summary>
	public const int mission0TimeDelta = 43200;
	public const int mission1TimeDelta = 86400;

	ZGDfiMission _missionActive;
	readonly ZGDfiMissionController _missionController = new ZGDfiMissionController();
	readonly ZGDfiMissionBuilder _missionBuilder = new ZGDfiMissionBuilder();

	public ZGDfiDailyMissionManager () {}
	
	public ZGDfiMission missionActive 
	{
		get { 
			return _missionActive; 
		} 
	}

	protected override void DoPostLoad ()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivatedProcessEnd += OnDailyMissionActivatedProcessEnd;
	}
	
	/// <summary>
	/// The payout and upgrade act on missionActive; UpgradeMission then writes the new grade,
	/// counter and closed flag to the profile.
	/// </summary>
	public void GiveReward (string missionId, Dictionary<ZGDfiMissionRewardType, int> rewards)
	{
		_missionController.GiveMissionRewards (missionActive, rewards);
		UpgradeMission (missionActive);
	}

	void OnProfileChanged (ZProfile profile)
	{
		// A null profile is ignored. A saved mission is restored only if its id is non-empty and
		// the profile reports the process still exists; otherwise a fresh mission replaces it.
		if (profile != null) {
			string dailyMissionActiveId = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.dailyMissionActiveId;

			if (!string.IsNullOrEmpty(dailyMissionActiveId) && ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IsProcessDailyMissionExist ()) {
				RestoreDailyMission (dailyMissionActiveId);
			} else {
				ActivateNewDailyMission ();
			}
		}
	}

	void OnDailyMissionActivatedProcessEnd ()
	{
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.UpdateMissionHistory ();
		ActivateNewDailyMission ();
	}

	void RestoreDailyMission (string missionId)
	{
		// Missing keys fall back to default(T), so a profile without stored data restores at grade
		// 0, counter 0, not closed, the same state a new mission starts with.
		int curGrade = GetDailyMissionProfileData<int> ("cur_grade");
		int curCounter = GetDailyMissionProfileData<int> ("cur_counter");
		bool isClosed = GetDailyMissionProfileData<bool> ("is_closed");

		// The old mission's counter is ended before the replacement begins, so two counters are
		// not running for the daily slot at once.
		if (_missionActive != null && _missionActive.isBegun) {
			_missionActive.End ();
		}

		_missionActive = GetDailyMission (missionId, curGrade, curCounter, isClosed);
		_missionActive.Begin ();
	}

	void ActivateNewDailyMission ()
	{
		var processDailyMission = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess ("processs_daily_mission_activated");

		if (_missionActive != null && _missionActive.isBegun) {
			_missionActive.End ();
		}

		// This must run before SetProfileNewMissionData, because GetNewMissionId reads the
		// still-current dailyMissionActiveId to exclude it.
		string newMissionId = GetNewMissionId ();

		_missionActive = GetDailyMission (newMissionId, 0, 0, false);
		_missionActive.Begin ();

		// Example: with an empty history the profile gets 43200; with any history entry it gets
		// 86400.
		int timeDelta = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.dailyMissionHistory.Count == 0 ? mission0TimeDelta : mission1TimeDelta;
		
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.SetProfileNewMissionData (newMissionId, timeDelta);

		// The event is raised only after the profile holds the new id and time delta.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivated.Invoke(newMissionId);
	}

	/// <summary>
	/// Picks a random mission key other than the current one and those in history. Example: keys A,
	/// B, C with active A and history [B] leave [C], so C is returned. History is only excluded
	/// when an active id is set.
	/// </summary>
	static string GetNewMissionId ()
	{
		var allMissionKeys = ZDataUtility.GetData (ZDataKey.dataMission).allKeys.ToList();

		var avoidKeys = new List<string>();
		
		if (!string.IsNullOrEmpty(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.dailyMissionActiveId)) {
			avoidKeys.Add (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.dailyMissionActiveId);

			foreach (string dailyMissionHistoryId in ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.dailyMissionHistory) {
				avoidKeys.Add (dailyMissionHistoryId);
			}
		}
		
		foreach (string avoidKey in avoidKeys) {
			if (allMissionKeys.IndexOf(avoidKey) != -1) {
				allMissionKeys.Remove(avoidKey);
			}
		}

		int randomIndex = ZGDfiMenuUtility.GetRandomIndex (allMissionKeys.Count);

		string missionId = allMissionKeys [randomIndex];
		
		return missionId;
	}

	ZGDfiMission GetDailyMission (string missionId, int curGrade, int curCounter, bool isClosed)
	{
		ZSection dataMission = GetDataMission (missionId);

		// The daily mission has no context object, so null is passed.
		return _missionBuilder.GetMission (this, missionId, null, dataMission, curGrade, curCounter, isClosed);
	}

	/// <summary>
	/// Reads one value from the profile's daily-mission section, which is created if absent, and
	/// returns default(T) when the key is missing.
	/// </summary>
	static T GetDailyMissionProfileData<T> (string key)
	{
		T data;
		
		data = default(T);
		
		ZSection sectionProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetOrSetupDailyMissionSection ();
		
		if (sectionProcess.HasKey(key)) {
			data = sectionProcess.GetValue<T>(key);
		}

		return data;
	}

	static ZSection GetDataMission (string missionId)
	{
		return ZDataUtility.GetData(ZDataKey.dataMission).GetValue<ZSection>(missionId);
	}
	
	/// <summary>
	/// The controller changes the mission using its config section; the resulting grade, counter
	/// and closed state are then saved so a restore can rebuild them.
	/// </summary>
	void UpgradeMission (ZGDfiMission mission)
	{
		ZSection dataMission = GetDataMission(mission.id);
		
		_missionController.UpgradeMission (mission, dataMission);
		
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.SetDailyMissionActiveData(mission.missionMode.curGrade, mission.missionMode.curCounter, mission.isClosed);
	}
	
	/// <summary>
	/// Called by the mode after every counter change; without a loaded profile nothing is written.
	/// </summary>
	public void SaveMissionData (ZGDfiMission mission)
	{
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile) {
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.SetDailyMissionActiveData(mission.missionMode.curGrade, mission.missionMode.curCounter, mission.isClosed);
		}
	}
	
	/// <summary>
	/// Completions for any id other than the active mission are ignored. The complete flag is set
	/// once, but the event fires on every matching call.
	/// </summary>
	public void HandleMissionGradeComplete (string missionId, int curGrade)
	{
		if (missionActive != null && missionActive.id == missionId) { 
			if (!missionActive.isComplete) {
				missionActive.SetIsComplete ();
			}

			ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionGradeComplete.Invoke (missionId, curGrade);
		}
	}
}

/// <summary>
/// isBegun, Begin and End forward to the counter. Close zeroes the mode's counter, clears complete
/// and sets closed. SetIsReady only clears complete and leaves closed as it is.
/// </summary>
public class ZGDfiMission {
	
	readonly string _id;
	readonly ZGDfiMissionCounterBase _missionCounter;
	readonly ZGDfiMissionModeBase _missionMode;
	readonly object _context;
	
	bool _isComplete;
	bool _isClosed;

	public ZGDfiMission (string id, object context, ZGDfiMissionCounterBase missionCounter, ZGDfiMissionModeBase missionMode, bool isComplete, bool isClosed)
	{
		_id = id;
		_missionCounter = missionCounter;
		_missionMode = missionMode;
		_isComplete = isComplete;
		_isClosed = isClosed;
		_context = context;
	}
	
	public string id {get{return _id;}}
	public bool isComplete {get{return _isComplete;}}
	public bool isClosed {get{return _isClosed;}}
	public ZGDfiMissionModeBase missionMode {get{return _missionMode;}}
	public object context {get{return _context;}}
	public bool isBegun {get{return _missionCounter.isBegun;}}

	public void SetIsComplete ()
	{
		_isComplete = true;
	}

	public void Close ()
	{
		missionMode.Close ();
		_isComplete = false;
		_isClosed = true;
	}

	public void SetIsReady()
	{
		_isComplete = false;
	}

	public void Begin() {
		_missionCounter.Begin ();
	}

	public void End() {
		_missionCounter.End ();
	}

	public override string ToString ()
	{
		return string.Format ("id: {0} counterType: {1} reqCounter: {2}, curCounter: {3} isComplete: {4} isClosed: {5}", id, 
		                      _missionCounter.GetType(),
		                      _missionMode.reqCounter, 
		                      _missionMode.curCounter, 
		                      isComplete, 
		                      isClosed);
	}
}

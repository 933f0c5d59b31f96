/*
 * Mission modes hold a mission's grade, required counter, current counter, description key and
 * rewards, and report progress to their owner. Subclasses change missionModeType and
 * GetNexGradeCurCounter, the counter carried into the next grade: 0 for Accum and Reset,
 * reqCounter for Progress. Register must run before TakeCounter, because TakeCounter reads
 * mission.id.
 */
using System.Collections.Generic;

using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

class ZGDfiMissionModeAccum: ZGDfiMissionModeBase {
	public ZGDfiMissionModeAccum(ZGDfiIMissionOwner owner):base(owner) {}

	public override ZGDfiMissionModeType missionModeType {get {return ZGDfiMissionModeType.Accum;}}

	public override int GetNexGradeCurCounter ()
	{
		return 0;
	}
}

public class ZGDfiMissionModeBase {

	readonly ZGDfiIMissionOwner _owner;
	ZGDfiMission _mission;
	int _maxGrade;
	int _curGrade;
	int _reqCounter;
	int _curCounter;
	string _descriptionKey;
	Dictionary<ZGDfiMissionRewardType, int> _rewards = new Dictionary<ZGDfiMissionRewardType, int>();

	public ZGDfiMissionModeBase (ZGDfiIMissionOwner owner) {
		_owner = owner;
	}

	public ZGDfiIMissionOwner owner {get {return _owner;}}

	public virtual ZGDfiMissionModeType missionModeType {get {return ZGDfiMissionModeType.Accum;}}
	public ZGDfiMission mission {get {return _mission;}}
	public int maxGrade {get {return _maxGrade;}}
	public int curGrade {get {return _curGrade;}}
	public int reqCounter {get {return _reqCounter;}}
	public int curCounter {get {return _curCounter;} protected set {_curCounter = value;}}
	public string descriptionKey {get {return _descriptionKey;}}
	public Dictionary<ZGDfiMissionRewardType, int> rewards {get {return _rewards;}}

	public void SetData (int maxGrade, int curGrade, int reqCounter, int curCounter, string descriptionKey, Dictionary<ZGDfiMissionRewardType, int> rewards) {

		_maxGrade = maxGrade;
		_curGrade = curGrade;
		_reqCounter = reqCounter;
		_curCounter = curCounter;
		_descriptionKey = descriptionKey;
		// The rewards dictionary is stored as given, replacing the empty one created at
		// construction.
		_rewards = rewards;
	}

	public void Register(ZGDfiMission mission) {
		_mission = mission;
	}

	/// <summary>
	/// Completion is reported only when the counter lands exactly on reqCounter. Example: required
	/// 5 and current 3; a delta of 2 reaches 5 and notifies the owner, but a delta of 3 reaches 6
	/// and does not. Data is saved after every call.
	/// </summary>
	public void TakeCounter (int counterDelta) {
		_curCounter += counterDelta;

		if (_curCounter == _reqCounter) {
			owner.HandleMissionGradeComplete (mission.id, curGrade);
		}

		owner.SaveMissionData (mission);
	}

	public virtual int GetNexGradeCurCounter ()
	{
		return 0;
	}

	public void Reset ()
	{
		_curCounter = 0;
	}

	public void Close ()
	{
		_curCounter = 0;
	}
}

class ZGDfiMissionModeProgress: ZGDfiMissionModeBase {
	public ZGDfiMissionModeProgress(ZGDfiIMissionOwner owner):base(owner) {}

	public override ZGDfiMissionModeType missionModeType {get {return ZGDfiMissionModeType.Progress;}}

	public override int GetNexGradeCurCounter ()
	{
		return reqCounter;
	}
}

class ZGDfiMissionModeReset: ZGDfiMissionModeBase {
	public ZGDfiMissionModeReset(ZGDfiIMissionOwner owner):base(owner) {
		// Subscribes at construction, so the counter is zeroed at every match start, separately
		// from the counter's Begin and End.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart += OnMatchStart;
	}

	public override ZGDfiMissionModeType missionModeType {get {return ZGDfiMissionModeType.Reset;}}

	public override int GetNexGradeCurCounter ()
	{
		return 0;
	}

	void OnMatchStart (NorroRel.ZGpConfig gpConfig)
	{
		Reset ();
	}
}

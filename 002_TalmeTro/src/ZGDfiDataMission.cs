/*
 * Immutable record of one mission's state: the constructor copies its eleven arguments into
 * readonly fields, and each property returns its field unchanged.
 */
using System.Collections.Generic;

public class ZGDfiDataMission {
	private readonly string _id;
	/// <summary>
	/// Opaque value stored and returned as given; nothing here reads it.
	/// </summary>
	private readonly object _context;
	private readonly ZGDfiMissionModeType _missionModeType;
	private readonly int _maxGrade;
	private readonly int _curGrade;
	private readonly string _descriptionKey;
	private readonly int _reqCounter;
	private readonly int _curCounter;
	/// <summary>
	/// Amount per reward type. The caller's dictionary reference is stored without copying, so
	/// later edits to that dictionary show through the rewards property.
	/// </summary>
	private readonly Dictionary<ZGDfiMissionRewardType, int> _rewards;
	private readonly int _rewardXp;
	private readonly bool _isComplete;
	private readonly bool _isClosed;

	/// <summary>
	/// No checks are made: grades and counters are stored as given, even when curGrade exceeds
	/// maxGrade or curCounter exceeds reqCounter.
	/// </summary>
	public ZGDfiDataMission(string id, object context, ZGDfiMissionModeType missionModeType, int maxGrade, int curGrade,
	                        string descriptionKey, int reqCounter, int curCounter, Dictionary<ZGDfiMissionRewardType, int> rewards,
	                        bool isComplete, bool isClosed) {
		_id = id;
		_context = context;
		_missionModeType = missionModeType;
		_maxGrade = maxGrade;
		_curGrade = curGrade;
		_descriptionKey = descriptionKey;
		_reqCounter = reqCounter;
		_curCounter = curCounter;
		_rewards = rewards;
		_isComplete = isComplete;
		_isClosed = isClosed;
	}

	public string id {
		get { return _id; }
	}

	public object context {
		get { return _context; }
	}

	public ZGDfiMissionModeType missionModeType {
		get { return _missionModeType; }
	}

	public int maxGrade {
		get { return _maxGrade; }
	}

	public int curGrade {
		get { return _curGrade; }
	}

	public string descriptionKey {
		get { return _descriptionKey; }
	}

	public int reqCounter {
		get { return _reqCounter; }
	}

	public int curCounter {
		get { return _curCounter; }
	}

	public Dictionary<ZGDfiMissionRewardType, int> rewards {
		get { return _rewards; }
	}

	public bool isComplete {
		get { return _isComplete; }
	}

	public bool isClosed {
		get { return _isClosed; }
	}
}

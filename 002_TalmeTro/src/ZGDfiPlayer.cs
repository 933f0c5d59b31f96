using System;

using UnityEngine;

/// <summary>
/// One match participant: the slot, the profile data it entered the match with, and the counters
/// gathered during the match. The counters change only through ChangeParamBy, which reports each
/// change to eventParamChange with the new value and the delta.
/// </summary>
public class ZGDfiPlayer : MonoBehaviour {

	public enum Param {
		Kills,
		Deaths,
		Frags,
		Bonuses
	}

	private int[] _params = new int[Enum.GetValues(typeof(Param)).Length];

	public int slotIndex { get; set; }
	public NorroRel.ZCharacterType characterType { get; set; }
	public int rating { get; set; }
	public int valor { get; set; }
	public string playerId { get; set; }
	public string playerName { get; set; }
	public bool isBoostingXp { get; set; }
	public int winCountDuringDay { get; set; }
	public ZGDfiActor actor { get; set; }

	/// <summary>
	/// Bonus xp and coins picked up during the match (ZGDfiImpactXp, ZGDfiImpactCoin).
	/// </summary>
	public float xp { get; set; }
	public float coins { get; set; }

	public event Action<Param, int, int> eventParamChange = delegate (Param param, int newValue, int delta) {};

	/// <summary>
	/// Set by ZGDfiGpModuleStaff when it connects or disconnects the player.
	/// </summary>
	public bool isConnected { get; set; }

	public int kills {
		get { return _params[(int)Param.Kills]; }
	}

	public int deaths {
		get { return _params[(int)Param.Deaths]; }
	}

	public int frags {
		get { return _params[(int)Param.Frags]; }
	}

	public int bonuses {
		get { return _params[(int)Param.Bonuses]; }
	}

	public void ChangeKillsBy(int delta) {
		ChangeParamBy(Param.Kills, delta);
	}

	public void ChangeDeathsBy(int delta) {
		ChangeParamBy(Param.Deaths, delta);
	}

	public void ChangeFragsBy(int delta) {
		ChangeParamBy(Param.Frags, delta);
	}

	public void ChangeBonusesBy(int delta) {
		ChangeParamBy(Param.Bonuses, delta);
	}

	public void ChangeParamBy(Param param, int delta) {
		_params[(int)param] += delta;
		eventParamChange(param, _params[(int)param], delta);
	}
}

/*
 * Resolves sprite names for HUD icons. Player portraits come from character data keyed by
 * character and slot, status icons from a fixed table, and cursor arrows from a per-slot array.
 * The static constructor builds the tables once, before first use.
 */
using JalriNor.Global;
using FF.Utility;
using System.Collections.Generic;

static class ZGDfiHudUtility {
	private static Dictionary<ZGDfiActor.StatusType, string>	_dictStatusIconNames;
	private static string[]										_arrPoinerIconNames;

	static ZGDfiHudUtility() {
		// Holds nine statuses; asking GetIconNameForStatus for any other status throws
		// KeyNotFoundException.
		Dictionary<ZGDfiActor.StatusType, string> dictStatusIconNames = new Dictionary<ZGDfiActor.StatusType, string>();
		dictStatusIconNames.Add(ZGDfiActor.StatusType.StrenghtUp, "spt_icon_strenght1_green");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.StrenghtDown, "spt_icon_strenght1_red");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.DefenceUp, "spt_icon_defence1_green");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.DefenceDown, "spt_icon_defence1_red");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.SpeedUp, "spt_icon_speed1_green");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.SpeedDown, "spt_icon_speed1_red");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.HealthUp, "spt_icon_health1_green");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.HealthDown, "spt_icon_health1_red");
		dictStatusIconNames.Add(ZGDfiActor.StatusType.RageUp, "spt_icon_rage1_green");
		_dictStatusIconNames = dictStatusIconNames;

		// Indexed by player slot, so only slots 0 to 3 have an arrow; any other slot throws
		// IndexOutOfRangeException in GetIconNameForActorCursor.
		_arrPoinerIconNames = new string[] {"spt_arrow5", "spt_arrow7", "spt_arrow4", "spt_arrow6"};
	}

	public static string GetIconNameForPlayer(ZGDfiPlayer player) {
		string characterId = player.characterType.ToEnumId();
		// The slot index fills characterHudIconFormat, so each slot can have its own icon for the
		// same character under the characterHudData entry.
		string keyPlayerIndex = string.Format(TalmeTro.ZDataKey.characterHudIconFormat, player.slotIndex);

		string iconName = ZDataUtility.GetValue<string>(TalmeTro.ZDataKey.dataCharacters, characterId,
		new string[] {TalmeTro.ZDataKey.characterHudData, keyPlayerIndex});

		return iconName;
	}

	public static string GetIconNameForStatus(ZGDfiActor.StatusType statusType) {
		string iconName = _dictStatusIconNames[statusType];
		return iconName;
	}

	public static string GetIconNameForActorCursor(ZGDfiPlayer player) {
		string iconName = _arrPoinerIconNames[player.slotIndex];
		return iconName;
	}

	public static string GetIconNameForActorCursorDefault() {
		// Same name as the slot 0 arrow.
		string iconName = "spt_arrow5";
		return iconName;
	}

	public static string GetIconNameForDummyCursor() {
		string iconName = "spt_arrow5";
		return iconName;
	}
}

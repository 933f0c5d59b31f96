using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Skeleton;

/// <summary>
/// Figures the menus read from the current profile.
/// </summary>
internal static class ZGDfiProfileUtility
{
	/// <summary>
	/// The character the current gamer last chose (the last menu config's first local player).
	/// </summary>
	public static ZGDfiMenuCharacterType GetCurGamerCharacterDefault()
	{
		return ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.localPlayers[0].characterType;
	}

	/// <summary>
	/// How many of the character's skills could be upgraded now: unlocked, not at their maximum
	/// level, and with a next-level cost within coinCount.
	/// </summary>
	public static int GetAvailableSkillPoints(ZCharacterType characterType, int coinCount)
	{
		var profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
		var skills = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageSkill>().GetSkills(characterType);
		int result = 0;
		foreach (var skill in skills)
		{
			int skillLevel = profile.GetSkillLevel(characterType, skill.id);
			if (skillLevel < skill.data.GetValue<int>(ZDataKey.skillMaxSkillLevel)
				&& !SyviLiaMenuSkillUtility.IsSkillLocked(skills, characterType, skill)
				&& skill.data.GetArrayValue<int>(skillLevel, ZDataKey.skillCostArray) <= coinCount)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// The character's unspent trait points.
	/// </summary>
	public static int GetAvailableTraitPoints(ZCharacterType characterType)
	{
		return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetTraitPoints(characterType);
	}
}

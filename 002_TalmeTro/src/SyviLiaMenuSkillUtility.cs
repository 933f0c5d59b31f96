/*
 * Static helpers that map skill path strings to grid positions and decide whether a skill is
 * locked. GetMinPlayerLevel turns a skill's column into a required character level. IsSkillLocked
 * combines that level with the parent skill's level in the current profile.
 */
using System.Collections.Generic;
using FF.Utility;

class SyviLiaMenuSkillUtility
{
	const int playerLevelsPerTier = 10;
	public const int minSkillLevel = 0;
	
	public static string GetSkillPath(IndexPath indexPath)
	{
		// For example, column 2 and row 3 give "(2,3)".
		var path = string.Format("({0},{1})", indexPath.column, indexPath.row);
		return path;
	}
	
	/// <summary>
	/// Reads only the single characters at positions 1 and 3, so "(2,3)" gives IndexPath(2,3);
	/// multi-digit values are not read whole.
	/// </summary>
	public static IndexPath GetIndexPath(string skillId)
	{
		var column = skillId.Substring(1, 1);
		int columnInt = int.Parse(column);
		
		var row = skillId.Substring(3, 1);
		int rowInt = int.Parse(row);
		
		return new IndexPath(columnInt, rowInt);
	}

	public static int GetMinPlayerLevel(ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		var indexPath = GetIndexPath(skill.path);
		// Each column is a tier of 10 levels, so a skill in column 2 needs character level 20.
		var minPlayerLevel = indexPath.column * playerLevelsPerTier;

		return minPlayerLevel;
	}
	
	public static JalriNor.Data.ZSection GetDataSkillParent(List<ZGDfiMenuDataStorageSkill.ZGDfiDataSkill> skills, ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		JalriNor.Data.ZSection dataSkillParent = null;
		
		var parentSkillPath = skill.data.GetValue<string>(TalmeTro.ZDataKey.skillParentPath);
		if (!string.IsNullOrEmpty(parentSkillPath))
		{
			ZGDfiMenuDataStorageSkill.ZGDfiDataSkill parentDataSkill = skills.Find((item) => {
				return item.path == parentSkillPath;
			});
			
			dataSkillParent = parentDataSkill.data;
		}
		
		return dataSkillParent;
	}
	
	public static bool IsSkillLocked(List<ZGDfiMenuDataStorageSkill.ZGDfiDataSkill> skills, NorroRel.ZCharacterType characterType, ZGDfiMenuDataStorageSkill.ZGDfiDataSkill skill)
	{
		var result = true;
		
		var profile = ZGDfiProfileManager.sharedInstance.curProfile;
		
		// - level
		var characterLevelValue = profile.GetLevel(characterType);
		
		var minPlayerLevel = SyviLiaMenuSkillUtility.GetMinPlayerLevel(skill);
		
		// A skill is unlocked only when the character reaches the tier level and either it has no
		// parent, or the parent's level in the profile is above 0.
		if (characterLevelValue >= minPlayerLevel)
		{
			// parent as upgraded
			if (!string.IsNullOrEmpty(skill.parentPath))
			{
				var parentDataSkill = skills.Find((item) => {
					return item.path == skill.parentPath;
				});
				
				var parentSkillLevel = profile.GetSkillLevel(characterType, parentDataSkill.id);
				if (parentSkillLevel > 0)
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
		}

		return result;
	}
}

/*
 * Builds skill lists for one character from the shared data section under ZDataKey.dataSkills,
 * where each character id maps to a section of skill sections keyed by skill name. GetSkills
 * returns every skill of the character as a ZGDfiDataSkill holding its name, its
 * ZDataKey.skillIndexPath value and its section. GetSkillsUpgraded instead reads the current
 * profile and returns formatted prefab paths only for skills whose level there is above zero. Both
 * return an empty list when the character has no entry.
 */
using System.Collections.Generic;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

/// <summary>
/// Menu skill data storage.
/// </summary>
internal class ZGDfiMenuDataStorageSkill : MonoBehaviour
{
    public List<ZGDfiDataSkill> GetSkills(NorroRel.ZCharacterType characterType)
    {
        List<ZGDfiDataSkill> resultData = new List<ZGDfiDataSkill>();
        string characterTypeId = characterType.ToEnumId();
        ZSection dataSkills = ZDataUtility.GetData(ZDataKey.dataSkills);
        // As in GetSkillsUpgraded, a character with no section gives an empty list.
        if (!dataSkills.HasKey(characterTypeId))
        {
            return resultData;
        }
        ZSection dataSkillsCharacter = dataSkills.GetValue<ZSection>(characterTypeId);

        // Get all skills ids.
        IEnumerable<string> allSkillNames = dataSkillsCharacter.allKeys;
        foreach (string skillName in allSkillNames)
        {
            // Get value.
            ZSection dataSkill = dataSkillsCharacter.GetValue<ZSection>(skillName);

            string prefabPath = dataSkill.GetValue<string>(ZDataKey.skillIndexPath);

            // Add to valid list.
            resultData.Add(new ZGDfiDataSkill(skillName, prefabPath, dataSkill));
        }

        return resultData;
    }

    /// <summary>
    /// Returns one prefab path per skill that the current profile has levelled; the profile comes
    /// from the shared ZGDfiProfileManager instance.
    /// </summary>
    public List<string> GetSkillsUpgraded(NorroRel.ZCharacterType characterType)
    {
        List<string> resultData = new List<string>();
        ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
        string characterId = characterType.ToEnumId();
        ZSection dataSkills = ZDataUtility.GetData(ZDataKey.dataSkills);
        if (dataSkills.HasKey(characterId))
        {
            ZSection skillsData = dataSkills.GetValue<ZSection>(characterId);

            // Get all skills ids.
            IEnumerable<string> allSkillsIds = skillsData.allKeys;
            foreach (string skillRepoId in allSkillsIds)
            {
                ZSection skillData = skillsData.GetValue<ZSection>(skillRepoId);

                // Skills at level 0 are left out, so a character with no upgrades gives an empty
                // list even when it has skill data.
                if (profile.GetSkillLevel(characterType, skillRepoId) > 0)
                {
                    // Get value.
                    string fullPath = skillData.GetValue<string>(ZDataKey.skillPrefabFormat);

                    // Resup full path.
                    int skillLevel = profile.GetSkillLevel(characterType, skillRepoId);
                    // The skillPrefabFormat value is a format string whose {0} takes the level, so
                    // a format of "skills/fire_{0}" at level 2 gives "skills/fire_2".
                    string skillPrefabPath = string.Format(fullPath, skillLevel);

                    // Add to valid list.
                    resultData.Add(skillPrefabPath);
                }
            }
        }

        return resultData;
    }

    public class ZGDfiDataSkill
    {
        private readonly string _id;
        private readonly string _path;
        private readonly ZSection _data;

        public ZGDfiDataSkill(string id, string path, ZSection data)
        {
            this._id = id;
            this._path = path;
            this._data = data;
        }

        public string id
        {
            get
            {
                return this._id;
            }
        }

        public string path
        {
            get
            {
                return this._path;
            }
        }

        public string parentPath
        {
            get
            {
                // The parent path is not stored at construction; each read looks up
                // ZDataKey.skillParentPath in the wrapped section.
                return this.data.GetValue<string>(ZDataKey.skillParentPath);
            }
        }

        public ZSection data
        {
            get
            {
                return this._data;
            }
        }
    }
}

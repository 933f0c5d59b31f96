/*
 * Module that configures challenge mode around a single local slot. SetupCurGamerSlot picks the
 * character, resolving Random to an unlocked one, and stores a fresh slot. SetupGpConfig then sets
 * the mode type, installs a new ChallengeDef and fills that slot's upgraded skills and trait data.
 */
using UnityEngine;
using NorroRel;
using JalriNor.Skeleton;

internal class ZGDfiMatchMasterModuleChallenge : ZGDfiMatchMasterModule
{
    /// <summary>
    /// Starts with a default slot so SetupGpConfig has one to use before any character is chosen.
    /// </summary>
    private ZGpConfig.Slot _localSlot = new ZGpConfig.Slot();

    private ZGDfiMenuCharacterType _curGamerCharacter = ZGDfiMenuCharacterType.None;

    public ZGDfiMatchMasterModuleChallenge()
    {
    }

    public ZGpConfig.Slot localSlot
    {
        get
        {
            return this._localSlot;
        }
    }

    public ZGDfiMenuCharacterType curGamerCharacter
    {
        get
        {
            if (this._curGamerCharacter == ZGDfiMenuCharacterType.None)
            {
                // None marks an unset choice, which is replaced on first read by the profile's
                // default character.
                this._curGamerCharacter = ZGDfiProfileUtility.GetCurGamerCharacterDefault();
            }
            return this._curGamerCharacter;
        }
    }

    protected override void DoAwake()
    {
        this.priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Default;
    }

    public override void SetupGpConfig(ZGpConfig gpConfig)
    {
        gpConfig.modeType = ZGpModeType.Challenge;
        GameObject context = GameObject.Find("!context");
        ZGDfiMenuDataStorageSkill storageSkill = context.GetComponent<ZGDfiMenuDataStorageSkill>();
        ZGpConfig.ChallengeDef challengeDef = new ZGpConfig.ChallengeDef();
        gpConfig.modeDef = challengeDef;
        // The definition shares this slot object, so the skills and trait data written next are
        // stored on _localSlot as well.
        challengeDef.localSlot = this._localSlot;
        challengeDef.localSlot.skills = storageSkill.GetSkillsUpgraded(this._localSlot.characterType);
        challengeDef.localSlot.traitData = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetOrSetupTraitData(this._localSlot.characterType);
    }

    public void SetupCurGamerSlot(ZGDfiMenuCharacterType menuCharacterType)
    {
        // Must be set before GetGpCharacterType, which tests this field rather than its argument
        // to detect Random.
        this._curGamerCharacter = menuCharacterType;
        ZCharacterType gpCharacterType = this.GetGpCharacterType(menuCharacterType);
        // A new slot drops earlier skills and trait data; SetupGpConfig refills them.
        this._localSlot = new ZGpConfig.Slot();
        this._localSlot.characterType = gpCharacterType;
        ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.localPlayers[0].characterType = menuCharacterType;
    }

    private ZCharacterType GetGpCharacterType(ZGDfiMenuCharacterType menuCharacterType)
    {
        ZCharacterType gpCharacterType;
        if (this._curGamerCharacter == ZGDfiMenuCharacterType.Random)
        {
            GameObject context = GameObject.Find("!context");
            ZGDfiMenuDataStorageCharacter storageCharacter = context.GetComponent<ZGDfiMenuDataStorageCharacter>();
            gpCharacterType = ZGDfiMenuTools.GetRandomUnlockedCharacter(storageCharacter);
        }
        else
        {
            gpCharacterType = menuCharacterType.ToGpCharacterType();
        }
        return gpCharacterType;
    }
}

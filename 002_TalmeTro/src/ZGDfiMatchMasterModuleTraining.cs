/*
 * Sets up a single-player training match from one local slot. SetupCurGamerSlot records the menu
 * character and turns it into a gameplay character, picking a random unlocked one for Random. It
 * then replaces the slot and writes the choice back to the first player of the last menu
 * configuration. SetupGpConfig sets the mode to Training and fills that slot with upgraded skills
 * and trait data for its character, taken from the "!context" object and the current profile. If
 * SetupCurGamerSlot was never called, the config is built from a fresh slot with a default
 * character type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

using TalmeTro;


//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterModuleTraining : ZGDfiMatchMasterModule
{
    //----------------------------------------------------------------------
    private NorroRel.ZGpConfig.Slot _localSlot = new NorroRel.ZGpConfig.Slot();
    /// <summary>
    /// None stands for "not chosen yet"; the curGamerCharacter getter fills it lazily.
    /// </summary>
    private ZGDfiMenuCharacterType _curGamerCharacter = ZGDfiMenuCharacterType.None;

    //----------------------------------------------------------------------
    // SETTER/GETTER
    //----------------------------------------------------------------------
    public NorroRel.ZGpConfig.Slot localSlot { get { return _localSlot; } }

    //----------------------------------------------------------------------
    public ZGDfiMenuCharacterType curGamerCharacter
    {
        get
        {
            // The profile default is read only while the value is still None; after that the
            // stored choice is returned.
            if (_curGamerCharacter == ZGDfiMenuCharacterType.None)
            {
                _curGamerCharacter = ZGDfiProfileUtility.GetCurGamerCharacterDefault();
            }
            return _curGamerCharacter;
        }
    }

    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    protected override void DoAwake()
    {
        priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Default;
    }

    //----------------------------------------------------------------------
    public override void SetupGpConfig(NorroRel.ZGpConfig gpConfig)
    {
        gpConfig.modeType = NorroRel.ZGpModeType.Training;
        var skillDataSource = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageSkill>();

        var modeDef = new NorroRel.ZGpConfig.TrainingDef();
        gpConfig.modeDef = modeDef;

        modeDef.localSlot = _localSlot;
        // Skills and trait data are looked up each time the config is built, from the character
        // type stored in the slot.
        modeDef.localSlot.skills = skillDataSource.GetSkillsUpgraded(_localSlot.characterType);
        modeDef.localSlot.traitData = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetOrSetupTraitData(_localSlot.characterType);
    }

    //----------------------------------------------------------------------
    public void SetupCurGamerSlot(ZGDfiMenuCharacterType menuCharacterType)
    {
        _curGamerCharacter = menuCharacterType;
        // This must run after the field is assigned, because GetGpCharacterType checks
        // _curGamerCharacter and not its argument.
        var characterType = GetGpCharacterType(menuCharacterType);

        // Replaces the slot with a new one, so nothing from a previous configuration carries over.
        _localSlot = new NorroRel.ZGpConfig.Slot();
        _localSlot.characterType = characterType;
        // Requires the last menu configuration to hold at least one local player; the choice is
        // stored on entry 0.
        ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.localPlayers[0].characterType = menuCharacterType;
    }

    //----------------------------------------------------------------------
    private NorroRel.ZCharacterType GetGpCharacterType(ZGDfiMenuCharacterType menuCharacterType)
    {
        NorroRel.ZCharacterType characterType;
        // With Random, each call rolls a new unlocked character; for example, a menu character X
        // becomes X.ToGpCharacterType().
        if (_curGamerCharacter == ZGDfiMenuCharacterType.Random)
        {
            var characterDataSource = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
            characterType = ZGDfiMenuTools.GetRandomUnlockedCharacter(characterDataSource);
        }
        else
        {
            characterType = menuCharacterType.ToGpCharacterType();
        }
        return characterType;
    }
}

/*
 * Builds a ZGDfiMission from a mission's config section plus the player's saved grade, counter and
 * closed flag. GetMission picks a mode object from the mode-type id and fills it through the
 * shared ZGDfiMissionController. An open mission gets the current grade's requirement, description
 * key and rewards, and a closed mission gets a fixed closed state. Next it picks a counter object
 * from the counter-type id and hands it that mode. The mission is created from both and then
 * passed to the mode's Register. Config ids become enums through ZEnumUtility.FromEnumId, and many
 * counters also receive a list of medium types read from a config array.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no per-mission state besides its controller, so one builder can create any number of
/// missions in turn.
/// </summary>
public class ZGDfiMissionBuilder
{
    /// <summary>
    /// Supplies the per-grade readers (grade section, required counter, description key, rewards),
    /// so building here and upgrading in the controller read grade data the same way.
    /// </summary>
    readonly ZGDfiMissionController _missionController = new ZGDfiMissionController();

    public ZGDfiMissionBuilder()
    {
    }

    /// <summary>
    /// When isClosed is false, curGrade picks a child of the grade-progress section and must be
    /// between 0 and the max grade, and curCounter is the saved progress for that grade. When
    /// isClosed is true, both are ignored and the mission is pinned at the max grade.
    /// </summary>
    public ZGDfiMission GetMission(ZGDfiIMissionOwner owner, string missionId, object context, JalriNor.Data.ZSection data, int curGrade, int curCounter, bool isClosed)
    {
        string missionModeType = data.GetValue<string>(TalmeTro.ZDataKey.missionModeType);
        // The config id string is mapped to the mode enum, and that enum then decides which mode
        // class GetMissionMode creates.
        ZGDfiMissionModeType modeType = (ZGDfiMissionModeType)(FF.Utility.ZEnumUtility.FromEnumId(typeof(ZGDfiMissionModeType), missionModeType));

        bool isReady = false;
        // The mode must exist before the counter, because every counter factory below is given
        // this mode.
        ZGDfiMissionModeBase missionMode = GetMissionMode(owner, modeType);
        {
            // The max grade comes from the number of grade entries, not from curGrade, so it is
            // the same for open and closed missions.
            int maxGrade = GetMaxGrade(data);
            if (isClosed == false)
            {
                // Grade data is looked up by the saved grade number, for example curGrade 1 reads
                // the child keyed "1".
                JalriNor.Data.ZSection gradeData = this._missionController.GetGradeData(curGrade, data);
                // Requirement, description key and rewards all come from the same grade section,
                // so they always match curGrade.
                int reqCounter = this._missionController.GetReqCounter(gradeData);
                string descriptionGradeKey = this._missionController.GetDescriptionGradeKey(gradeData);
                Dictionary<ZGDfiMissionRewardType, int> rewards = this._missionController.GetMissionRewards(gradeData);
                missionMode.SetData(maxGrade, curGrade, reqCounter, curCounter, descriptionGradeKey, rewards);
                // Ready only when the counter equals the requirement exactly: with a requirement
                // of 10, a counter of 10 is ready and 9 is not.
                isReady = (curCounter == reqCounter);
            }
            else
            {
                // A closed mission shows its closed description instead of a grade description,
                // with zero requirement and counter and no rewards, and isReady stays false.
                string descriptionClosedKey = data.GetValue<string>(TalmeTro.ZDataKey.missionDescriptionClosedKey);
                missionMode.SetData(maxGrade, maxGrade, 0, 0, descriptionClosedKey, new Dictionary<ZGDfiMissionRewardType, int>());
            }
        }
        // The counter type is read separately from the mode type, and nothing here restricts which
        // counter is paired with which mode.
        string missionCounterType = data.GetValue<string>(TalmeTro.ZDataKey.missionCounterType);
        ZGDfiMissionCounterType modeCounterType = (ZGDfiMissionCounterType)(FF.Utility.ZEnumUtility.FromEnumId(typeof(ZGDfiMissionCounterType), missionCounterType));
        // The counter factories receive the whole mission section, not the grade section, because
        // they read mission-level keys such as medium and character types.
        ZGDfiMissionCounterBase missionCounter = GetMissionCounter(modeCounterType, missionMode, data);
        // The mission receives the already filled mode and the counter built on it, plus the ready
        // and closed flags computed above.
        ZGDfiMission mission = new ZGDfiMission(missionId, context, missionCounter, missionMode, isReady, isClosed);
        // Register can only be called now, because the mission object does not exist until the
        // line above.
        missionMode.Register(mission);

        return mission;
    }

    /// <summary>
    /// Creates a fresh mode object bound to the owner; a type not listed in the switch leaves the
    /// result null.
    /// </summary>
    static ZGDfiMissionModeBase GetMissionMode(ZGDfiIMissionOwner owner, ZGDfiMissionModeType missionModeType)
    {
        ZGDfiMissionModeBase missionMode = null;

        switch (missionModeType)
        {
            case ZGDfiMissionModeType.Accum:
                missionMode = new ZGDfiMissionModeAccum(owner);
                break;
            case ZGDfiMissionModeType.Reset:
                missionMode = new ZGDfiMissionModeReset(owner);
                break;
            case ZGDfiMissionModeType.Progress:
                missionMode = new ZGDfiMissionModeProgress(owner);
                break;
            default:
                break;
        }

        return missionMode;
    }

    /// <summary>
    /// Selects a counter factory by type. Factories whose counters use medium types, a character
    /// type or other config also get the mission section, and the rest only need the mode. A type
    /// with no case returns null.
    /// </summary>
    static ZGDfiMissionCounterBase GetMissionCounter(ZGDfiMissionCounterType missionCounterType, ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection dataMission)
    {
        ZGDfiMissionCounterBase missionCounter = null;

        switch (missionCounterType)
        {
            case ZGDfiMissionCounterType.KillOpponent:
                missionCounter = CreateMissionCounterKillOpponent(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.RecieveXp:
                missionCounter = CreateMissionCounterRecieveXp(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.MatchResultShare:
                missionCounter = CreateMissionCounterMatchResultShare(missionMode);
                break;
            case ZGDfiMissionCounterType.GetFreeCoinPack:
                missionCounter = CreateMissionCounterGetFreeCoinPack(missionMode);
                break;
            case ZGDfiMissionCounterType.FacebookConnect:
                missionCounter = CreateMissionCounterFacebookConnect(missionMode);
                break;
            case ZGDfiMissionCounterType.ChallengeDummyDestroy:
                missionCounter = CreateMissionCounterChallengeDummyDestroy(missionMode);
                break;
            // MatchBonusPick reads medium types only when the config has them; see its factory.
            case ZGDfiMissionCounterType.MatchBonusPick:
                missionCounter = CreateMissionCounterMatchBonusPick(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.TrainingKillAllOpponents:
                missionCounter = CreateMissionCounterTrainingKillAllOpponents(missionMode);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalNoDying:
                missionCounter = CreateMissionCounterWinGoldenMedalNoDying(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalSuicide:
                missionCounter = CreateMissionCounterWinGoldMedalSuicide(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalCustomAction:
                missionCounter = CreateMissionCounterWinGoldMedalCustomAction(missionMode, dataMission);
                break;
            // MatchFinishCharacter and KillCharacter read a character type as well as medium
            // types.
            case ZGDfiMissionCounterType.MatchFinishCharacter:
                missionCounter = CreateMissionCounterMatchFinishCharacter(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacter:
                missionCounter = CreateMissionCounterKillCharacter(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.SkillUpgradeMax:
                missionCounter = CreateMissionCounterSkillUpgradeMax(missionMode);
                break;
            case ZGDfiMissionCounterType.TraitPointUse:
                missionCounter = CreateMissionCounterTraitPointUse(missionMode);
                break;
            case ZGDfiMissionCounterType.FriendAdd:
                missionCounter = CreateMissionCounterFriendAdd(missionMode);
                break;
            case ZGDfiMissionCounterType.BoostUseAll:
                missionCounter = CreateMissionCounterBoostUseAll(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.AttackUseAll:
                missionCounter = CreateMissionCounterAttackUseAll(missionMode);
                break;
            case ZGDfiMissionCounterType.ArenaPlayAll:
                missionCounter = CreateMissionCounterArenaPlayAll(missionMode);
                break;
            case ZGDfiMissionCounterType.MatchPlayedMaxFriendCount:
                missionCounter = CreateMissionCounterMatchPlayedMaxFriendCount(missionMode);
                break;
            case ZGDfiMissionCounterType.KillCharacterArenaDrop:
                missionCounter = CreateMissionCounterKillCharacterArenaDrop(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.ShieldUse:
                missionCounter = CreateMissionCounterSchieldUse(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalSequential:
                missionCounter = CreateMissionCounterWinGoldMedalSequential(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedal:
                missionCounter = CreateMissionCounterWinGoldMedal(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalShieldUse:
                missionCounter = CreateMissionCounterWinGoldMedalShieldUse(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterFullHp:
                missionCounter = CreateMissionCounterKillCharacterFullHp(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterPartHp:
                missionCounter = CreateMissionCounterKillCharacterPartHp(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterEnrage:
                missionCounter = CreateMissionCounterKillCharacterEnrage(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterNoDyingSequential:
                missionCounter = CreateMissionCounterKillCharacterNoDyingSequential(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterAir:
                missionCounter = CreateMissionCounterKillCharacterAir(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalKillOpponentOne:
                missionCounter = CreateMissionCounterWinGoldMedalKillOpponentOne(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalAttackRegularUltimate:
                missionCounter = CreateMissionCounterWinGoldMedalAttackRegularUltimate(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.WinGoldMedalArenaAll:
                missionCounter = CreateMissionCounterWinGoldMedalArenaAll(missionMode, dataMission);
                break;
            // Both attack-kill types share one counter class and differ only in the hit type
            // passed to it.
            case ZGDfiMissionCounterType.KillCharacterAttackUltimate:
                missionCounter = CreateMissionCounterKillCharacterAttackUltimate(missionMode, dataMission);
                break;
            case ZGDfiMissionCounterType.KillCharacterAttackDash:
                missionCounter = CreateMissionCounterKillCharacterAttackDash(missionMode, dataMission);
                break;
            default:
                break;
        }

        return missionCounter;
    }

    /// <summary>
    /// Counts the entries of the grade-progress section and subtracts one, assuming grades are
    /// keyed from 0 upward without gaps. Entries "0", "1" and "2" give a count of 3 and a max grade
    /// of 2, and an empty section gives -1.
    /// </summary>
    static int GetMaxGrade(JalriNor.Data.ZSection data)
    {
        JalriNor.Data.ZSection gradeProgress = data.GetValue<JalriNor.Data.ZSection>(TalmeTro.ZDataKey.missionGradeProgress);
        int maxGrade = gradeProgress.keysCount - 1;
        return maxGrade;
    }

    /// <summary>
    /// GetMediumTypes builds a new list on each call, so this counter does not share its list with
    /// any other counter.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterRecieveXp(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        // The medium-type list is fully read from the config array before the counter is built,
        // and is handed over as is.
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterRecieveXp missionCounter = new ZGDfiMissionCounterRecieveXp(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillOpponent(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillOpponent missionCounter = new ZGDfiMissionCounterKillOpponent(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// Counters from here through ChallengeDummyDestroy read nothing from config, and the mode is
    /// their only input.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterMatchResultShare(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterMatchResultShare missionCounter = new ZGDfiMissionCounterMatchResultShare(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterGetFreeCoinPack(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterGetFreeCoinPack missionCounter = new ZGDfiMissionCounterGetFreeCoinPack(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterFacebookConnect(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterFacebookConnect missionCounter = new ZGDfiMissionCounterFacebookConnect(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterChallengeDummyDestroy(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterChallengeDummyDestroy missionCounter = new ZGDfiMissionCounterChallengeDummyDestroy(missionMode);
        return missionCounter;
    }

    /// <summary>
    /// Medium types are optional for this counter, and flgCounterCondition tells it whether to
    /// apply the list at all.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterMatchBonusPick(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        // The defaults describe a mission with no medium-type condition: flag false and an empty,
        // non-null list.
        bool flgCounterCondition = false;
        List<NorroRel.ZMediumType> mediumTypes = new List<NorroRel.ZMediumType>();

        // Only when the key is present are medium types read and the condition switched on;
        // otherwise the defaults above are passed unchanged.
        if (data.HasValue<string>(TalmeTro.ZDataKey.missionMediumTypes))
        {
            flgCounterCondition = true;
            mediumTypes = GetMediumTypes(data);
        }

        ZGDfiMissionCounterMatchBonusPick missionCounter = new ZGDfiMissionCounterMatchBonusPick(missionMode, flgCounterCondition, mediumTypes);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterTrainingKillAllOpponents(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterTrainingKillAllOpponents missionCounter = new ZGDfiMissionCounterTrainingKillAllOpponents(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldenMedalNoDying(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalNoDying missionCounter = new ZGDfiMissionCounterWinGoldMedalNoDying(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalSuicide(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalSuicide missionCounter = new ZGDfiMissionCounterWinGoldMedalSuicide(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalCustomAction(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalCustomAction missionCounter = new ZGDfiMissionCounterWinGoldMedalCustomAction(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// Besides medium types, this counter needs the single character type stored under
    /// missionCharacterType in the mission section.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterMatchFinishCharacter(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        string characterTypeStr = data.GetValue<string>(TalmeTro.ZDataKey.missionCharacterType);
        // The character id string is converted to the character enum the same way the mode and
        // counter ids are.
        NorroRel.ZCharacterType characterType = (NorroRel.ZCharacterType)FF.Utility.ZEnumUtility.FromEnumId(typeof(NorroRel.ZCharacterType), characterTypeStr);
        ZGDfiMissionCounterMatchFinishCharacter missionCounter = new ZGDfiMissionCounterMatchFinishCharacter(missionMode, mediumTypes, characterType);

        return missionCounter;
    }

    /// <summary>
    /// Reads the same two config values as the match-finish factory, medium types and one character
    /// type, but builds the kill-character counter.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacter(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        string characterTypeStr = data.GetValue<string>(TalmeTro.ZDataKey.missionCharacterType);
        NorroRel.ZCharacterType characterType = (NorroRel.ZCharacterType)FF.Utility.ZEnumUtility.FromEnumId(typeof(NorroRel.ZCharacterType), characterTypeStr);
        ZGDfiMissionCounterKillCharacter missionCounter = new ZGDfiMissionCounterKillCharacter(missionMode, mediumTypes, characterType);

        return missionCounter;
    }

    /// <summary>
    /// SkillUpgradeMax, TraitPointUse, FriendAdd, AttackUseAll, ArenaPlayAll and
    /// MatchPlayedMaxFriendCount take no config values, only the mode.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterSkillUpgradeMax(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterSkillUpgradeMax missionCounter = new ZGDfiMissionCounterSkillUpgradeMax(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterTraitPointUse(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterTraitPointUse missionCounter = new ZGDfiMissionCounterTraitPointUse(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterFriendAdd(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterFriendAdd missionCounter = new ZGDfiMissionCounterFriendAdd(missionMode);
        return missionCounter;
    }

    /// <summary>
    /// The boost-use counter receives its medium types from config, in array order.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterBoostUseAll(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterBoostUseAll missionCounter = new ZGDfiMissionCounterBoostUseAll(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterAttackUseAll(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterAttackUseAll missionCounter = new ZGDfiMissionCounterAttackUseAll(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterArenaPlayAll(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterArenaPlayAll missionCounter = new ZGDfiMissionCounterArenaPlayAll(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterMatchPlayedMaxFriendCount(ZGDfiMissionModeBase missionMode)
    {
        ZGDfiMissionCounterMatchPlayedMaxFriendCount missionCounter = new ZGDfiMissionCounterMatchPlayedMaxFriendCount(missionMode);
        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterArenaDrop(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterArenaDrop missionCounter = new ZGDfiMissionCounterKillCharacterArenaDrop(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// Builds the ShieldUse counter for the ShieldUse type, passing the configured medium types.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterSchieldUse(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterShieldUse missionCounter = new ZGDfiMissionCounterShieldUse(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// The sequential and plain gold-medal counters below are built the same way apart from their
    /// class.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalSequential(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalSequential missionCounter = new ZGDfiMissionCounterWinGoldMedalSequential(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedal(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedal missionCounter = new ZGDfiMissionCounterWinGoldMedal(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalShieldUse(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalShieldUse missionCounter = new ZGDfiMissionCounterWinGoldMedalShieldUse(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// The HP-based, enrage, no-dying-sequential and air kill counters below each receive only the
    /// mode and a medium-type list.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterFullHp(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterFullHp missionCounter = new ZGDfiMissionCounterKillCharacterFullHp(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterPartHp(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterPartHp missionCounter = new ZGDfiMissionCounterKillCharacterPartHp(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterEnrage(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterEnrage missionCounter = new ZGDfiMissionCounterKillCharacterEnrage(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterNoDyingSequential(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterNoDyingSequential missionCounter = new ZGDfiMissionCounterKillCharacterNoDyingSequential(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterAir(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterAir missionCounter = new ZGDfiMissionCounterKillCharacterAir(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// The gold-medal variants built from here on each take the same two inputs, the mode and the
    /// medium-type list.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalKillOpponentOne(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalKillOpponentOne missionCounter = new ZGDfiMissionCounterWinGoldMedalKillOpponentOne(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalAttackRegularUltimate(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalAttackRegularUltimate missionCounter = new ZGDfiMissionCounterWinGoldMedalAttackRegularUltimate(missionMode, mediumTypes);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterWinGoldMedalArenaAll(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterWinGoldMedalArenaAll missionCounter = new ZGDfiMissionCounterWinGoldMedalArenaAll(missionMode, mediumTypes);

        return missionCounter;
    }

    /// <summary>
    /// Passes ZGDfiImpactHit.Type.Ultimate to the shared attack-custom counter class, and the dash
    /// factory below differs only in passing Dash.
    /// </summary>
    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterAttackUltimate(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterAttackCustom missionCounter = new ZGDfiMissionCounterKillCharacterAttackCustom(missionMode, mediumTypes, ZGDfiImpactHit.Type.Ultimate);

        return missionCounter;
    }

    static ZGDfiMissionCounterBase CreateMissionCounterKillCharacterAttackDash(ZGDfiMissionModeBase missionMode, JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = GetMediumTypes(data);
        ZGDfiMissionCounterKillCharacterAttackCustom missionCounter = new ZGDfiMissionCounterKillCharacterAttackCustom(missionMode, mediumTypes, ZGDfiImpactHit.Type.Dash);

        return missionCounter;
    }

    /// <summary>
    /// Reads the missionMediumTypes array from the section and converts each string id to a
    /// medium-type enum, keeping array order. A zero-length array gives an empty list, and the list
    /// is new on each call, so callers may keep it. For example, an array of two ids yields a
    /// two-element list in the same order.
    /// </summary>
    static List<NorroRel.ZMediumType> GetMediumTypes(JalriNor.Data.ZSection data)
    {
        List<NorroRel.ZMediumType> mediumTypes = new List<NorroRel.ZMediumType>();
        {
            // The length is read once, and each element is then fetched by index from the same
            // key.
            int pocketCharsCount = data.GetArrayLength(TalmeTro.ZDataKey.missionMediumTypes);
            for (int pocketCharIndex = 0; pocketCharIndex < pocketCharsCount; ++pocketCharIndex)
            {
                string mediumType = data.GetArrayValue<string>(pocketCharIndex, TalmeTro.ZDataKey.missionMediumTypes);
                // Each id goes through FromEnumId and a cast, like the mode and counter type ids
                // in GetMission.
                NorroRel.ZMediumType mediumType_ = (NorroRel.ZMediumType)FF.Utility.ZEnumUtility.FromEnumId(typeof(NorroRel.ZMediumType), mediumType);
                mediumTypes.Add(mediumType_);
            }
        }

        return mediumTypes;
    }
}

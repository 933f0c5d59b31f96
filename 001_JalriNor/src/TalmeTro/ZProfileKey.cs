/*
 * Fixes the folder, file and key names of the saved profile and its default copies. It also offers
 * one lookup that turns a character type into its localized display name. Paths are built from
 * separate folder, name and extension parts rather than whole strings. All key fields are const,
 * so their text is copied into every caller when compiled.
 */
using JalriNor.Data;
using JalriNor.DataStore;
using JalriNor.DotNet;
using JalriNor.Global;
using FF.Utility;
using NorroRel;


namespace TalmeTro
{
	public static class ZProfileKey
	{
		public const string pathResourcesFolder = "Profile/";
		/// <summary>
		/// Unlike pathResourcesFolder, this starts with a slash; joined in order with
		/// pathProfileFileName and pathFileExtention it reads /Profile/profile_core.json.
		/// </summary>
		public const string pathStoreFolder = "/Profile/";
		public const string pathFileExtention = ".json";
		public const string pathProfileFileName = "profile_core";
		public const string pathProfileMissionFileName = "profile_mission";
		public const string pathProfileLeagueFileName = "profile_league";

		/// <summary>
		/// Each default name is the matching file name with default_ in front, e.g. profile_mission
		/// → default_profile_mission.
		/// </summary>
		public const string defaultProfileName = "default_profile_core";
		public const string defaultProfileMissionName = "default_profile_mission";
		public const string defaultProfileLeagueName = "default_profile_league";

		public const string protectedData = "protected_data";

		// ---------------------------------------------------------------------
		// App-part

		public const string version = "version";
		public const string dailyRewardTime = "daily_reward_time";
		public const string dailyRewardModifier = "daily_reward_modifier";
		public const string winCountDuringDay = "win_count_during_day";
		public const string profileId = "profile_id";

		public const string name = "name";
		public const string level = "level";
		public const string xp = "xp";
		public const string premiumCount = "premium_count";
		public const string coinCount = "coin_count";
		public const string energyCount = "energy_count";
		public const string valorCount = "valor_count";
		public const string rating = "rating";

		public const string skillData = "skill_data";

		public const string allCharactersData = "characters";
		public const string characterIsUnlocked = "unlocked";

		public const string traitPoints = "trait_points";
		public const string traitValues = "trait_values";
		public const string traitId = "trait_id";

		/// <summary>
		/// The text is bosting_xp, while processBoostingXp below is boosting_xp; they are separate
		/// keys.
		/// </summary>
		public const string boostingXp = "bosting_xp";

		public const string isEnabled = "is_enabled";
		public const string endTime = "end_time";
		public const string duration = "duration";

		public const string league = "league";
		public const string leagueNum = "league_num";
		public const string leagueState = "league_state";
		public const string leagueStartTime = "start_time";

		public const string runningScripts = "running_scripts";
		public const string processBoostingXp = "boosting_xp";
		/// <summary>
		/// Format string: string.Format with 3 gives trait_upgrade_3; processTraitUpgrading is a
		/// different fixed key.
		/// </summary>
		public const string formatProcessTraitUpgrade = "trait_upgrade_{0}";

		public const string processOuyaTrialGame = "process_ouya_trial_game";
		public const string processDailyMissionActivated = "processs_daily_mission_activated";
		public const string processTraitUpgrading = "trait_upgrading";
		public const string processEnergyAccum = "processs_energy_accum";
		public const string processLeagueActivated = "processs_league_activated";
		public const string processPromotionActivated = "processs_promotion_activated";

		public const string ouyaTrialGame = "ouya_trial_game";
		public const string ouyaTrialGameTimeLeft = "ouya_trial_game_time_left";
		public const string isOuyaTrialGameActivated = "ouya_trial_game_activated";
		public const string isOuyaFullGameUnlocked = "ouya_full_game_unlocked";

		public const string challengeLocalFragCountMax = "challenge_local_frag_count_max";

		// Mission grades
		public const string missionCurGrade = "cur_grade";
		public const string missionCurCounter = "cur_counter";
		public const string missionIsClosed = "is_closed";

		// Achievements
		public const string aches = "aches";

		// Counters
		public const string counterBoostsUsed = "counter_boosts_used";
		public const string counterBoostArray = "boost_array";
		public const string counterAttacksUsed = "counter_attacks_used";
		public const string counterAttackArray = "attack_array";
		public const string counterArenasPlayed = "counter_arenas_played";
		public const string counterArenasWon = "counter_arenas_won";
		public const string counterMatchFinishedOnline = "counter_match_finished_online";
		public const string counterMatchLooseSeqOnline = "counter_match_loose_seq_online";

		// Daily mission
		public const string dailyMissions = "daily_missions";
		public const string dailyMissionActiveId = "mission_active_id";
		public const string dailyMissionHistoryArray = "history";

		// Promotion
		public const string promotions = "promotions";
		public const string promotionCur = "cur_promotion_num";
		public const string promotionPrev = "prev_promotion_num";
		public const string promotionStartTime = "start_time";
		public const string promotionCompleteAheadTime = "is_complete_ahead_time";

		// Bundle
		public const string bundleStatistic = "bundle_statistic";
		public const string bundleRejected = "bundle_rejected";
		public const string bundleRejectTime = "reject_time";
		public const string bundleChainAcceptedArray = "bundle_chain_accepted";
		public const string bundleCoolDownDay = "cool_down_day";

		public const string isDoubleCoin = "is_double_coin";

		public const string isFullGamePrivilege = "is_full_game_privilege";

		public const string energyAccumStartTime = "energy_accum_start_time";

		/// <summary>
		/// Takes two steps: the characters data file gives the type's name_key, and ZLocUtility
		/// turns that key into display text. The section is chosen by the type's ToEnumId result,
		/// so that text must match a section name in the file.
		/// </summary>
		public static string GetCharacterName(ZCharacterType characterType)
		{
			ZSection secCharacters = ZDataUtility.GetData(ZDataKey.dataCharacters);
			ZSection secChracter = secCharacters.GetValue<ZSection>(characterType.ToEnumId());
			string nameKey = secChracter.GetValue<string>(ZDataKey.characterNameKey);
			// The key is localized only if ZLocUtility has it; otherwise the result is an empty
			// string, never the raw key, so callers see a blank name.
			string value = ( ZLocUtility.HasString(nameKey) ) ? ZLocUtility.GetString(nameKey) : string.Empty;
			return value;
		}
	}
}

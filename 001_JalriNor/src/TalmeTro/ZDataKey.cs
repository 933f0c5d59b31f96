/*
 * Names the data files the game loads and the keys read inside their sections, as strings passed
 * to ZDataUtility and ZSection lookups. The first group names whole files. The rest are keys
 * relative to a section, which is why one text such as name_key, description_key, spt_icon, prefab
 * or price_premium can serve several groups. The fields are static, not const, so they can be
 * reassigned at run time.
 */
namespace TalmeTro
{
	public static class ZDataKey
	{
		// Data files
		public static string dataAppConfig = "app_config";
		public static string dataSkills = "skills";
		public static string dataCharacters = "characters";
		public static string dataBonuses = "bonuses";
		public static string dataBoosts = "boosts";
		public static string dataTraits = "traits";
		public static string dataCoinPacks = "coin_packs";
		public static string dataPremiumPacks = "premium_packs";
		public static string dataDoubleXp = "double_xp";
		/// <summary>
		/// ZConst walks this file as league number, then position, then leagueRewardPremium.
		/// </summary>
		public static string dataLeagueReward = "league_reward";
		/// <summary>
		/// Backs ZConst's version properties, its levelup_xp table and its level_reward entries.
		/// </summary>
		public static string dataConst = "const";
		public static string dataPurchase = "purchase";
		public static string dataPhotonServers = "photon_servers";
		public static string dataAchieve = "ach";
		public static string dataMission = "mission";
		/// <summary>
		/// The file holding bot names; dataLeagueBotName below, "names", is a key inside a section
		/// and a different string.
		/// </summary>
		public static string dataLeagueBotNames = "league_bot_names";
		public static string dataBundle = "bundle";

		/// <summary>
		/// Same text as characterNameKey, traitNameKey, serverNameKey and bundleNameKey; which
		/// section is being read is what separates them.
		/// </summary>
		public static string skillNameKey = "name_key";
		public static string skillIndexPath = "index_path";
		public static string skillMaxSkillLevel = "max_skill_level";
		public static string skillCostArray = "cost";
		public static string skillParentPath = "parent_skill";
		public static string skillPrefabFormat = "prefab_format";

		public static string skillSpt = "spt_icon";

		public static string skillDescriptionArrayKey = "description_key";

		/// <summary>
		/// ZProfileKey.GetCharacterName reads this from a character's section and uses it only as a
		/// localization key.
		/// </summary>
		public static string characterNameKey = "name_key";
		public static string characterNameFullKey = "name_full_key";
		public static string characterDescriptionKey = "description_key";
		public static string characterPriceCoin = "price_coin";
		public static string characterPricePremium = "price_premium";
		public static string characterIconSmall = "icon_small";
		public static string characterIconSmall2 = "icon_small2";
		public static string characterIconLarge1 = "icon_large1";
		public static string characterIconLarge2 = "icon_large2";
		public static string characterPrefab = "prefab";
		public static string characterHudData = "hud";
		/// <summary>
		/// A composite format string: string.Format with 2 gives hud_icon_2.
		/// </summary>
		public static string characterHudIconFormat = "hud_icon_{0}";
		public static string characterStats = "stats";

		public static string characterTraits = "traits";

		public static string bonusPrefab = "prefab";

		public static string boostDescriptionKey = "description_key";
		public static string boostMenuOrder = "boost_menu_order";
		public static string boostDefinition = "boost_definition";
		public static string boostPrice = "price";
		public static string boostSpt = "spt_icon";
		public static string boostPrefab = "prefab";

		public static string flurrySessionStartTime = "session_start_time";
		public static string flurrySessionUpdateTime = "session_update_time";
		public static string flurryLastDay = "last_day";
		public static string flurryLastMonth = "last_month";
		public static string flurryMatchPerSession = "match_per_session";
		public static string flurryGameSessionsPerDay = "game_sessions_per_day";
		public static string flurryGameSessionsPerMonth = "game_sessions_per_month";
		public static string flurryVersion = "version";

		public static string localizationLanguages = "languages";
		public static string localizationDefaultLanguage = "default_language";
		public static string localizationStringsFile = "strings_file";
		public static string localizationString = "string";
		public static string localizationFontSize = "font_size";
		public static string localizationVariants = "variants";

		/// <summary>
		/// Coin and premium packs share spt_icon, percent_free and remark_key; only the count key
		/// differs, coin_count against premium_count.
		/// </summary>
		public static string coinPackSpt = "spt_icon";
		public static string coinPackPercentFree = "percent_free";
		public static string coinPackCoinCount = "coin_count";
		public static string coinPackRemarkKey = "remark_key";
		public static string coinPackPricePremium = "price_premium";

		public static string premiumPackSpt = "spt_icon";
		public static string premiumPackPercentFree = "percent_free";
		public static string premiumPackPremiumCount = "premium_count";
		public static string premiumPackRemarkKey = "remark_key";

		public static string doubleXpDescriptionKey = "description_key";
		public static string doubleXpPricePremium = "price_premium";

		public static string traitNameKey = "name_key";
		public static string traitNameFullKey = "name_full_key";
		public static string traitDescriptionKey = "description_key";
		public static string traitResetKey = "trait_reset";
		/// <summary>
		/// Key text, not a price; ZConst.traitResetPricePremium is the int with the same name.
		/// </summary>
		public static string traitResetPricePremium = "price_premium";

		// Points
		public static string constVersionMarketing = "version_marketing";
		/// <summary>
		/// The three version keys are read under the const file by ZConst, whose versionFull joins
		/// them.
		/// </summary>
		public static string constVersionBuild = "version_build";
		public static string constVersionTag = "version_tag";

		/// <summary>
		/// Sections under it are looked up by level number as text, and ZConst reads premium and
		/// unlock_feature_id from them.
		/// </summary>
		public static string constLevelReward = "level_reward";
		/// <summary>
		/// Same text as leagueRewardPremium; they do not clash because each is read under its own
		/// section path.
		/// </summary>
		public static string constLevelRewardPremium = "premium";
		public static string constLevelRewardTraitPoint = "trait_point";
		public static string constLevelRewardUnlockFeatureId = "unlock_feature_id";

		// Purchase
		public static string purchaseCommon = "purchase_common";
		public static string purchaseOuya = "purchase_ouya";
		public static string productId = "product_id";
		public static string purchasePriceDefault = "price_default";
		public static string purchaseProducts = "products";

		/// <summary>
		/// Read by ZConst.GetLevelupXp with the level as a decimal string key.
		/// </summary>
		public static string constLevelupXp = "levelup_xp";

		public static string constTraitTiming = "trait_timing";

		/// <summary>
		/// Not the same text as traitResetKey, which is "trait_reset".
		/// </summary>
		public static string purchaseTraitReset = "traits_reset";

		public static string purchaseFullGame = "full_game";
		public static string purchaseDoubleCoin = "double_coin";

		public static string purchaseFullGamePrivilege = "full_game_privilege";

		public static string serverNameKey = "name_key";

		// Mission
		public static string missionModeType = "mission_mode_type";
		public static string missionCounterType = "mission_counter_type";
		public static string missionCounter = "counter";
		public static string missionGradeProgress = "grade_progress";

		public static string missionMediumTypes = "medium_types";
		public static string missionCharacterType = "character_type";

		public static string missionReqCounter = "req_counter";

		public static string missionDescriptionKey = "description_key";
		public static string missionDescriptionClosedKey = "description_closed_key";

		// Ach
		public static string achSoft = "ach_soft";

		// AI
		public static string aiData = "ai";
		public static string aiCursorPrefab = "cursor_prefab";

		// League
		public static string leagueRewardPremium = "premium";
		public static string dataLeagueBotName = "names";

		// Bundle
		public static string bundleChainType = "chain_type";
		public static string bundleParent = "parent";
		public static string bundleNameKey = "name_key";
		public static string bundlePurchase = "purchase";
		public static string bundlePricePremium = "price_premium";
		public static string bundleDiscount = "discount";
		/// <summary>
		/// Same text as ZProfileKey.bundleCoolDownDay but a separate constant; changing one does
		/// not change the other.
		/// </summary>
		public static string bundleCoolDownDay = "cool_down_day";
	}
}

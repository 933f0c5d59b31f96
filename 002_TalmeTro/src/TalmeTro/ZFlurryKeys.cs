/*
 * Holds the string keys used to name analytics events and their source parameters, as compile-time
 * constants. Some are fixed names and others are composite format strings whose {n} slots callers
 * fill with string.Format. The three static helpers build source values by putting an enum
 * member's name into one of those format strings. The class holds no state, and the helpers can be
 * called in any order.
 */
namespace TalmeTro
{
	/// <summary>
	/// These are const fields, so their values are copied into each place that uses them at compile
	/// time. Changing a value therefore takes effect only where that code is recompiled.
	/// </summary>
	internal static class ZFlurryKeys
	{
		//Events
		public const string eventFirstLaunch = "First_Launch";
		public const string eventFirstLaunchPerDay = "First_Launch_PerDay";
		public const string eventFirstLaunchPerMonth = "First_Launch_PerManth";

		public const string eventSession = "Session";
		public const string eventSessionLength = "Session_Length";
		public const string eventSessionMatches = "Session_Matches";

		public const string eventSessionsPerDay = "Sessions_PerDay";
		public const string eventSessionsPerMonth = "Sessions_PerMonth";

		public const string eventProfileLogin = "Profile_Login";
		public const string eventProfileSignificantCoinInflow = "Profile_Significant_CoinInflow";
		public const string eventProfileSignificantXpInflow = "Profile_Significant_XpInflow";
		public const string eventProfileDecryptFailed = "Profile_Decrypt_Failed";
		public const string eventProfilePlayerNameChanged = "Profile_Player_Name_Changed";

		public const string eventFtueStepPassed = "Ftue_Step_Passed";
		public const string eventFtueCharacterUnlock = "Ftue_Character_Unlock";

		public const string eventPurchaseIapSelected = "Purchase_iAP_Selected";
		public const string eventPurchaseIapFirstCompleted = "Purchase_iAP_FirstCompleted";
		public const string eventPurchaseIapCompleted = "Purchase_iAP_Completed";
		public const string eventPurchaseIapFailed = "Purchase_iAP_Failed";
		public const string eventPurchaseIapPromoSelected = "Purchase_iAP_Promo_Selected";
		public const string eventPurchaseIapPromoFirstCompleted = "Purchase_iAP_Promo_FirstCompleted";
		public const string eventPurchaseIapPromoCompleted = "Purchase_iAP_Promo_Completed";
		public const string eventPurchaseIapPromoFailed = "Purchase_iAP_Promo_Failed";

		public const string eventEconomySpendCoinsCharacter = "Economy_Spend_Coins_Character";
		public const string eventEconomySpendCoinsBoost = "Economy_Spend_Coins_Boost";
		/// <summary>
		/// Callers must pass two arguments to string.Format for this key. For example, passing "A"
		/// and 2 gives "Economy_Spend_Coins_Skill_A_2". If fewer arguments are passed than the
		/// highest slot index plus one, string.Format throws a FormatException.
		/// </summary>
		public const string eventEconomySpendCoinsSkill = "Economy_Spend_Coins_Skill_{0}_{1}";
		public const string eventEconomySpendCoinsTrait = "Economy_Spend_Coins_TraitForce_{0}";

		public const string eventEconomySpendPremiumCharacter = "Economy_Spend_Premium_Character";
		public const string eventEconomySpendPremiumDoubleXp = "Economy_Spend_Premium_DoubleXP";
		public const string eventEconomySpendPremiumCoinPack = "Economy_Spend_Premium_Coins";
		public const string eventEconomySpendPremiumTraitReset = "Economy_Spend_Premium_ResetTraits";
		public const string eventEconomySpendPremiumEnergyFill = "Economy_Spend_Premium_RestoreEnergy";

		/// <summary>
		/// This key has one slot, which takes a screen name. An argument of "Shop" gives
		/// "UI_Player_Entered_Shop".
		/// </summary>
		public const string eventUiPlayerEnteredScreen = "UI_Player_Entered_{0}";

		public const string eventPlayerSelectedCharacter = "Player_Selected_Character";
		public const string eventPlayerSelectedBoost = "Player_Selected_Boost";
		public const string eventPlayerPlayedArena = "Player_Played_Arena";
		public const string eventPlayerEndGameLevel = "Player_End_Game_Level";

		/// <summary>
		/// In every Match_ key the match value goes in slot {0}, which comes right after the
		/// "Match_" prefix. The per-character or count value goes in slot {1} at the end.
		/// </summary>
		public const string eventMatchCharacterGotTotalDamage = "Match_{0}_Character_Got_TotalDamage_{1}";
		public const string eventMatchCharacterDealtPerEnemyDamage = "Match_{0}_Character_Dealt_PerEnemyDamage_{1}";
		public const string eventMatchCharacterKilled = "Match_{0}_Character_Killed_{1}";
		public const string eventMatchCharacterDied = "Match_{0}_Character_Died_{1}";
		public const string eventMatchUsedAttacks = "Match_{0}_Character_Used_Attacks_{1}";
		public const string eventMatchUsedBlock = "Match_{0}_Character_Used_Block_{1}";
		public const string eventMatchUsedDash = "Match_{0}_Character_Used_Dash_{1}";
		/// <summary>
		/// This key needs three arguments. Its last two slots sit side by side, separated only by
		/// an underscore.
		/// </summary>
		public const string eventMatchCharacterTookMedal = "Match_{0}_Character_Took_Medal_{1}_{2}";
		/// <summary>
		/// This key and the next two have only the {0} match slot, so they take a single argument.
		/// </summary>
		public const string eventMatchCoinsEarned = "Match_{0}_Coins_Earned";
		public const string eventMatchXpEarned = "Match_{0}_XP_Earned";
		public const string eventMatchBonusesPicked = "Match_{0}_Bonuses_Picked_{1}_{2}";
		public const string eventMatchEndedByNumberOfPlayers = "Match_{0}_Ended_ByNumberOfPlayers_{1}";
		public const string eventMatchNumberOfDisconnects = "Match_{0}_NumberOfDisconnects";

		public const string eventTrainingBegin = "Training_Begin";

		//Event params
		public const string sourceBank = "Bank";
		/// <summary>
		/// This is the format used by FormatSourceDoubleXp below. Its only slot is filled with a
		/// screen type's name.
		/// </summary>
		public const string sourceDoubleXpFormat = "Screen_{0}_Double_XP";
		public const string sourcePanelTrait = "Panel_Trait";
		public const string sourceTrainingCharacterSelect = "Training_Character_Select";
		public const string sourceMultiplayerCharacterSelect = "Multiplayer_Character_Select";

		/// <summary>
		/// These two formats are used by FormatSourceBanner and FormatSourceInterstitial. Each has
		/// one slot, which gets an enum member's name.
		/// </summary>
		public const string sourceBannerFormat = "Banner_{0}";
		public const string sourceInterstitialFormat = "Interstitial_{0}";
		public const string sourceBundle = "Bundle";

		/// <summary>
		/// Although these keys sit under the params heading, their values are event names, like
		/// those listed above.
		/// </summary>
		public const string eventRateus = "Rateus";

		public const string eventBundleShow = "Economy_Bundle_Shown";
		public const string eventBundleAccepted = "Economy_Bundle_Accepted";
		public const string eventBundleDeclined = "Economy_Bundle_Declined";

		public const string eventLeaguePlayerTookPosition = "Player_TookPosition_InLeague";

		public const string eventDayFirstWin = "Player_Made_FirstWinOfDay";
		public const string eventAchGradeComplete = "Player_Ach_Grade_Complete";
		public const string eventDailyMissionGiven = "Player_DailyMission_Given";
		public const string eventDailyMissionCompleted = "Player_DailyMission_Completed";

		public const string eventMatchPseudoNetworkPlayerTookMedal = "Match_PseudoNetwork_Player_Took_Medal";
		public const string eventMatchPseudoNetworkTopAiCharacter = "Match_PseudoNetwork_Top_AiCharacter";

		/// <summary>
		/// The helper calls ToString on the enum value, which gives the member's name. For a member
		/// named Main, the result is "Screen_Main_Double_XP". A value that matches no defined
		/// member gives its number instead, such as "Screen_7_Double_XP".
		/// </summary>
		public static string FormatSourceDoubleXp(ZGDfiMenuScreenType screenType)
		{
			string str = string.Format(sourceDoubleXpFormat, screenType.ToString());
			return str;
		}

		/// <summary>
		/// This works like FormatSourceDoubleXp: the enum name fills the single slot. For example,
		/// a member named Top gives "Banner_Top".
		/// </summary>
		public static string FormatSourceBanner(ZGDfiMenuBannerType bannerType)
		{
			string str = string.Format(sourceBannerFormat, bannerType.ToString());
			return str;
		}

		/// <summary>
		/// This follows the same pattern as the banner helper, so a member named Start gives
		/// "Interstitial_Start".
		/// </summary>
		public static string FormatSourceInterstitial(ZGDfiMenuInterstitialType interstitialType)
		{
			string str = string.Format(sourceInterstitialFormat, interstitialType.ToString());
			return str;
		}
	}
}

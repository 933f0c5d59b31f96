/*
 * Holds the game's shared tuning numbers, fixed strings and key names, plus a few lookups into the
 * loaded data files. The version properties and the level and league helpers read through
 * ZDataUtility each time they are called. The fields below are fixed when the type loads. Const
 * values are copied into callers at compile time, while static fields can be changed at run time.
 */
using System;
using UnityEngine;
using JalriNor.Data;
using JalriNor.DataStore;
using JalriNor.DotNet;
using JalriNor.Global;


namespace TalmeTro
{
	public static class ZConst
	{
		// ---------------------------------------------------------------------
		// Version

		public static string versionMarketing
		{
			get { return ZDataUtility.GetValue<string>(ZDataKey.dataConst, ZDataKey.constVersionMarketing); }
		}

		public static string versionBuild
		{
			get { return ZDataUtility.GetValue<string>(ZDataKey.dataConst, ZDataKey.constVersionBuild); }
		}

		public static string versionTag
		{
			get { return ZDataUtility.GetValue<string>(ZDataKey.dataConst, ZDataKey.constVersionTag); }
		}

		public static string versionFull
		{
			// With marketing M, build B and tag T this yields vM.B(T); each part is fetched afresh
			// on every read.
			get { return string.Format("v{0}.{1}({2})", versionMarketing, versionBuild, versionTag); }
		}

		public const int motionBlockCount = 4;
		public const float comboHitVelocityFactor = 0.2f;
		public const float screenFormFactorBase = 1.3333334f; // 4:3 = 1.3333334:1
		public const float playerStatusUpdatePeriod = 10.0f;
		/// <summary>
		/// The invalidate threshold is twice the update period: 20 against 10.
		/// </summary>
		public const float playerStatusInvalidateThreshold = 20.0f;
		public const int partyInviteAccceptTimeout = 30;
		public const int partyInviteMinTimer = 5;

		public static string appStoreUrl = "https://itunes.apple.com/app/id602062362";
		public static string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.calmerogames.frightfight";

		public const string advertiserIphoneId = "YOUR_ADVERTISER_ID";
		public const string advertiserIphoneKey = "YOUR_ADVERTISER_KEY";

		public const string advertiserAndroidId = "YOUR_ADVERTISER_ID";
		public const string advertiserAndroidKey = "YOUR_ADVERTISER_KEY";

		public static string androidPublicKey = "YOUR_ANDROID_LICENSE_PUBLIC_KEY";

		public const string currencyUsd = "USD";

		public static string playerIoGuestConnectionSecret = "YOUR_PLAYERIO_CONNECTION_SECRET";
		/// <summary>
		/// 30 * 60 = 1800 seconds.
		/// </summary>
		public const int oyuaFreeGameTimeSeconds = 30 * 60;
		public const string ouyaFullGame = "ouya_full_game";
		public const string ouyaEmailProvider = "@ou.ya";

		public const string androidPackage = "com.calmerogames.frightfight";

		// AdColony
		public static string adColonyVersion = "1.0";
		public static string adColonyCurrency = "skulls";
		public static string adColonyAppId = "YOUR_ADCOLONY_APP_ID";
		public static string adColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

		// Flury
		public static string flurryAppKeyIos = "YOUR_FLURRY_KEY_IOS";
		public static string flurryAppKeyAndroid = "YOUR_FLURRY_KEY_ANDROID";
		public static string flurryAppKeyOuya = "YOUR_FLURRY_KEY_OUYA";
		public static string flurryAppKeyAndroidTv = "YOUR_FLURRY_KEY_ANDROID_TV";
		public static string flurryAppKeyAndroidAmazon = "YOUR_FLURRY_KEY_ANDROID_AMAZON";

		// Photon
		public static string photonAppId = "YOUR_PHOTON_APP_ID";
		public static string playerIoAppId = "YOUR_PLAYERIO_GAME_ID";
		public static string photonAppVersion = "v1.11.31";

		public static float gamecenterAuthTimeout = 5.0f;
		public static int frameRateLow = 30;
		public static int frameRateHigh = 60;

		/// <summary>
		/// Same name as ZDataKey.traitResetPricePremium, which is a key string rather than this
		/// price.
		/// </summary>
		public const int traitResetPricePremium = 120;

		public static int profileInitialPremiumCount = 50;
		public static int maxProfileLevel = 40;
		public static int firstWinOfDayXpReward = 100;

		public static float orderTapMaxDuration = 0.2f;
		public static float orderScheduledLiveTime = 0.3f;

		public static float actorLastHitterTimeout = 8;
		public static float actorRubVelocityAbs = 0.0f;

		public static int maxSlotsCount = 4;

		public static float aiJobTimeout = 1.0f;
		public static float aiTargetCheckTimeout = 3.0f;
		public static float aiAccuracyRunM = 0.2f;
		public static float aiAccuracyJumpM = 0.4f;
		/// <summary>
		/// Static initializers run in textual order, so this reads the two fields above and gets
		/// 0.2 + 0.4 = 0.6; placed above them it would read zeros. It is computed once, so later
		/// changes to either input do not update it.
		/// </summary>
		public static float aiAccuracyCommonM = aiAccuracyRunM + aiAccuracyJumpM;

		public static float actorJumpDoubleDelay = 0.2f;
		public static float actorBreakAccelerationLand = 8.0f;
		public static float actorBreakFactorLand = 1.0f;
		public static float actorBreakFactorAir = 0.1f;
		public static float actorPiercingDuration = 1.0f;
		public static float actorLifestealNetworkFactor = 0.8f;

		public static string layerNamePlatform = "Platform";
		public static string layerNameGround = "Ground";
		public static string layerNameActorNormal = "ActorNormal";
		public static string layerNameActorPiercing = "ActorPiercing";
		public static string layerNameLandTrigger = "ActorLandTrigger";

		// Energy
		public const int energyAccumThreshold = 6;
		public const int energyPricePremium = 10;
		public const int energyAccumTimeDelta = 20 * 60;  // 20 min

		// League
		public const int leaguePlayersCount = 20;

		// Double XP
		public const int doubleXp0Time = 604800; // 1 week
		public const int doubleXp1Time = 1209600; // 2 weeks
		public const int doubleXp2Time = 2592000; // 4 weeks

		// Promotion
		public const int promotionPremiumX2AddMult = 1;
		/// <summary>
		/// Each value is one less than the number in its name: X2 gives 1, X3 gives 2, X4 gives 3.
		/// </summary>
		public const int promotionPremiumX3AddMult = 2;
		public const int promotionPremiumX4AddMult = 3;

		// Bundle
		public const int doubleCoinMult = 2;

		public static int GetLevelupXp(int profileLevel)
		{
			// Reads the levelup_xp section of the const data and looks the level up by its decimal
			// text, so level 5 uses key "5". It uses GetValue here, not the TryGetValue form that
			// the league and unlock lookups use.
			ZSection secLevelupXp = ZDataUtility.GetValue<ZSection>(ZDataKey.dataConst, ZDataKey.constLevelupXp);
			int xp = secLevelupXp.GetValue<int>(profileLevel.ToString());

			return xp;
		}

		public static int GetPremiumPerLevelReward(int level)
		{
			// Path: const, then level_reward, then the level as text, then premium; level 7 reads
			// const/level_reward/"7"/premium.
			int premiumCount = ZDataUtility.GetValue<int>(ZDataKey.dataConst, ZDataKey.constLevelReward, level.ToString(), ZDataKey.constLevelRewardPremium);
			return premiumCount;
		}

		public static int GetPremiumPerLeaguePositionReward(string leagueNumStr, int position)
		{
			// Walks league_reward, then the league string as given, then the position as text,
			// then premium. For example "2" and 3 give league_reward/"2"/"3"/premium. It uses
			// TryGetValue with 0 as its extra argument.
			int premiumCount = ZDataUtility.TryGetValue<int>(ZDataKey.dataLeagueReward, 0, leagueNumStr, position.ToString(), ZDataKey.leagueRewardPremium);
			return premiumCount;
		}

		public static string GetUnlockedFeatureId(int level)
		{
			// Shares the level_reward entries with GetPremiumPerLevelReward but reads
			// unlock_feature_id, through TryGetValue with null as its extra argument.
			string featureId = ZDataUtility.TryGetValue<string>(ZDataKey.dataConst, null, ZDataKey.constLevelReward, level.ToString(), ZDataKey.constLevelRewardUnlockFeatureId);
			return featureId;
		}

		public const int coinsPerPremiumCalc = 33;
		public const int premiumPerLevelCalc = 10;
		public const int premiumCharacterLevelSet = 0;

		public const int doubleCoinPricePremiumCalc = 600;
		public const int fullGamePrivilegePricePremiumCalc = 1800;

		public const int freePremiumReward = 3;
		public const int fbSharePremiumReward = 2;

		public static int GetDailyReward(int dayModifier)
		{
			int reward = 0;

			// Days 1 to 5 give 100 per day (3 → 300); 0, negatives and anything above 5 fall to
			// default and give 500.
			switch( dayModifier )
			{
			case 1:
				reward = 100;
				break;
			case 2:
				reward = 200;
				break;
			case 3:
				reward = 300;
				break;
			case 4:
				reward = 400;
				break;
			case 5:
				reward = 500;
				break;
			default:
				reward = 500;
				break;
			}

			return reward;
		}

		// Match
		public static int matchMakeRandomTotalDt = 25;
		/// <summary>
		/// Join 10 plus create 15 equals the total 25; nothing here ties these together, so
		/// changing one leaves the others as they are.
		/// </summary>
		public static int matchMakeRandomJoinDt = 10;
		public static int matchMakeRandomJoinScatter = 2;
		public static int matchMakeRandomCreateDt = 15;
		public static int matchMakeRandomCreateScatter = 3;

		public static int matchMakePartyDuration = 10;
		/// <summary>
		/// Computed once from matchMakePartyDuration when the type initializes: 10 + 5 = 15.
		/// Reassigning matchMakePartyDuration later does not change it.
		/// </summary>
		public static int matchMakePartyJoinerTimeout = matchMakePartyDuration + 5;
		public static int masterSelectTotalDt = 10;
		public static int masterSelectRecieveRttDt = 3;

		public static int photonQuEventWaitDefaultDt = 2;

		public static int syncTransformSlaveDt = 10;

		// Normal match
		public static float ffaMatchDuration2 = 240;
		public static float ffaMatchDuration3 = 210;
		public static float ffaMatchDuration4 = 180;

		/// <summary>
		/// Fewer players play longer: 2 (or fewer) 240 s, 3 210 s, 4 180 s.
		/// </summary>
		public static float GetMatchDurationForPlayersCount(int playersCount)
		{
			// Counts above 4 also get ffaMatchDuration4. The fields are read at call time, so
			// changing them takes effect on the next call.
			return (playersCount <= 2) ? ffaMatchDuration2 : (playersCount == 3) ? ffaMatchDuration3 : ffaMatchDuration4;
		}

		// Challenge
		public static float challengeMatchDuration = 60;
		public static float challengeTimeDeltaKill = 3;

		// Slave sync data
		public static float syncActorPvdInterval = 0.1f;

		public static float syncActorOffsetBlinkX = 1.0f;
		public static float syncActorOffsetBlinkY = 2.0f;
		public static float syncActorOffsetChaseX = 0.5f;
		public static float syncActorChaseVelocityMin = 0.2f;
		public static float syncActorChaseVelocityMax = 0.5f;

		public static float syncPlatformInterval = 1.0f;

		/// <summary>
		/// A .NET custom format: MM is month and mm minute, HH is a 24-hour hour, and every field
		/// is zero-padded.
		/// </summary>
		public static string timeFormat = "yyyy-MM-dd HH:mm:ss";
		public static string platformAndoir = "Android";
		public static string platformIphone = "iOS";
		public static string platformEditorMac = "EditorOSX";
		public static string platformEditorWin = "EditorWin";
	}
}

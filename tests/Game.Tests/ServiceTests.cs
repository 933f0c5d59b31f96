using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using UnityEngine;
using Xunit;

// Ads, rate-us, notifications, analytics and Ouya through the booted program; no ad network, store,
// console or device is there.
public class ServiceTests {
	static ZProfile Profile() { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile; }

	// Without leave for in-house ads the request goes to the ad network, which has none; with leave, about one in five
	// is an in-house interstitial of what the player lacks. The popup camera and the interstitials' prefabs are the
	// scene's and the engine's part.
	[Fact]
	public void InHouseInterstitialOffersALockedCharacterUntilTheFullGameIsOwned() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			foreach ( string name in new[] { "wolf", "grim", "vampire", "bigfoot", "double_xp1" } ) {
				GameObject prefab = new GameObject( "alert_view_interstitial_" + name );
				prefab.SetActive( false );
				prefab.AddComponent<ZGDfiUiGridCellController>();
				prefab.AddComponent<AudioSource>();
				prefab.AddComponent<ZGDfiAlertViewInterstitial>();
				EngineHost.AddAsset( prefab.name, prefab );
			}
			ZGDfiInnerAdManager ads = ZScriptEgoist<ZGDfiInnerAdManager>.sharedInstance;
			ZGDfiAlertViewInterstitial shown() => Object.FindObjectsOfType( typeof( ZGDfiAlertViewInterstitial ) )
				.Cast<ZGDfiAlertViewInterstitial>().SingleOrDefault( a => a.isShown );
			for ( int i = 0; i < 20; i++ ) {
				ads.TryShowInterstitial( false );
			}
			Assert.Null( shown() );
			for ( int i = 0; i < 20 && shown() == null; i++ ) {
				ads.TryShowInterstitial( true );
			}
			ZCharacterType character = (ZCharacterType)System.Enum.Parse( typeof( ZCharacterType ), shown().interstitialType.ToString() );
			Assert.False( Profile().GetIsCharacterUnlocked( character ) );

			shown().HideAndDestroy();
			Profile().isFullGamePrivilege = true;
			for ( int i = 0; i < 20; i++ ) {
				ads.TryShowInterstitial( true );
			}
			Assert.Null( shown() );
		}
	}

	static ZGDfiEgContext FfaEnd( int frags, bool isOpponentConnected, ZGpConfig gpConfig = null ) {
		ZGDfiEgContext.PlayerOutcome self = new ZGDfiEgContext.PlayerOutcome { medal = ZGDfiEgContext.Medal.Golden, frags = frags, isConnected = true };
		ZGDfiEgContext.PlayerOutcome opponent = new ZGDfiEgContext.PlayerOutcome { medal = ZGDfiEgContext.Medal.Silver, isConnected = isOpponentConnected,
			characterType = ZCharacterType.Grim };
		return new ZGDfiEgContext( ZGpModeType.Ffa, new ZGDfiEgContext.FfaDef( new[] { self, opponent }, 0 ),
			gpConfig ?? TestWorld.LocalFfaConfig( 4 ) );
	}

	// The match rewards screen then opens the rate-us pop-up; a decline is kept and told.
	[Fact]
	public void RatingIsOfferedAfterAGoldFfaWinWithThreeFragsOnceMoreThanThreeSessionsHaveStartedAndADeclineIsKept() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu( () => EngineHost.SetPlatform( RuntimePlatform.Android ) );
			ZGDfiEventDispatcher events = ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance;
			ZGDfiAppVariablesManager variables = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance;
			ZGDfiAppiraterManager.IZAppirater rater = ZScriptEgoist<ZGDfiAppiraterManager>.sharedInstance.appRater;
			variables.sessionsCount = 0;
			for ( int i = 0; i < 3; i++ ) {
				events.eventFlurrySessionStart();
			}
			events.eventMatchEnd( FfaEnd( 3, true ) );
			Assert.False( rater.appCanBeRated );

			events.eventFlurrySessionStart();
			events.eventMatchEnd( FfaEnd( 2, true ) );
			events.eventMatchEnd( FfaEnd( 3, false ) );
			Assert.False( rater.appCanBeRated );
			events.eventMatchEnd( FfaEnd( 3, true ) );
			Assert.True( rater.appCanBeRated );
			Assert.Equal( 0, variables.sessionsCount );

			string told = null;
			events.eventAppiraterRate += result => told = result;
			rater.appTryRate();
			Assert.True( AndroidRateUsPopUp.hostAnswer( AndroidDialogResult.DECLINED ) );
			Assert.Equal( "Decline", told );
			Assert.True( variables.wasAndroidRateSuggested && !variables.isAndroidRated );
		}
	}

	// On Android each reschedule clears the device's notifications and sends the daily reminders, one a day from
	// today, and a running energy refill's notice: the seconds until the step ends, then 20 minutes a missing point.
	[Fact]
	public void OnAndroidAnEnergyRefillReschedulesTheDailyRemindersAndItsNoticeThroughTheBridge() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu( () => EngineHost.SetPlatform( RuntimePlatform.Android ) );
			Profile().RemoveEnergy( 3 );
			var calls = AndroidJavaObject.hostCalls;
			var scheduled = calls.Skip( calls.FindLastIndex( c => c.methodName == "cancelAllNotification" ) + 1 ).ToList();
			Assert.All( scheduled, c => Assert.Equal( ( "scheduleLocalNotification", "" ), ( c.methodName, (string)c.args[2] ) ) );
			Assert.Equal( 21, scheduled.Count );
			Assert.Equal( Enumerable.Range( 0, 20 ).Select( day => day * 86400 ), scheduled.Take( 20 ).Select( c => (int)c.args[0] ) );
			Assert.Equal( Enumerable.Range( 1, 20 ).Select( i => ZLocUtility.String( "app_local_notification_" + i ).text ).OrderBy( t => t ),
				scheduled.Take( 20 ).Select( c => (string)c.args[1] ).OrderBy( t => t ) );
			Assert.Equal( "Your energy is full. Time to fight!", scheduled[20].args[1] );
			Assert.InRange( (int)scheduled[20].args[0], 1198 + 2 * 1200, 1199 + 2 * 1200 );
		}
	}

	// On Android the analytics sender logs through the bridge: each parameter into the hash, then the event. The boot's
	// guest login tells the coin balance; a match against bots tells its outcome.
	[Fact]
	public void OnAndroidALoginAndAPseudoNetworkMatchEndReachTheBridgeAsEventsWithTheirParameters() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu( () => EngineHost.SetPlatform( RuntimePlatform.Android ) );
			ZGpConfig config = TestWorld.LocalFfaConfig( 2 );
			config.mediumType = ZMediumType.PseudoNetwork;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart( config );
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd( FfaEnd( 3, true, config ) );
			var logged = new List<string>();
			string hash = "";
			foreach ( var call in AndroidJavaObject.hostCalls ) {
				if ( call.methodName == "logFlurryPutHash" ) hash += " " + call.args[0] + "=" + call.args[1];
				else if ( call.methodName == "logFlurryEventFromHash" ) { logged.Add( call.args[0] + hash ); hash = ""; }
			}
			Assert.Contains( "Profile_Login Coin_Balance=0 - 1000", logged );
			Assert.Contains( "Player_End_Game_Level Player_Level=1 - 5", logged );
			Assert.Contains( "Match_PseudoNetwork_Player_Took_Medal_2 Medal=Golden", logged );
			Assert.Contains( "Match_PseudoNetwork_Top_AiCharacter_2 Character=Grim", logged );
		}
	}

	[Fact]
	public void OuyaTrialRunsOutAndRaisesTheExpiryWhileNoReceiptUnlocksTheFullGame() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			bool expired = false;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaTrialGameTimeExpired += () => expired = true;
			Profile().EnableOuyaTrialGameProcess( 1 );
			Assert.True( Profile().isOuyaTrialGameActivated && !Profile().isOuyaFreeGameTimeExpired );
			Assert.True( TestWorld.StepUntil( () => { Thread.Sleep( 20 ); return expired; }, 200 ) );
			Assert.True( Profile().isOuyaFreeGameTimeExpired );

			// The unlock check asks the store for receipts; only the full-game receipt unlocks.
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged( Profile() );
			TestWorld.Step( 5 );
			ZScriptEgoist<ZGDfiOuyaManager>.sharedInstance.OuyaGetReceiptsOnSuccess(
				new List<OuyaSDK.Receipt> { new OuyaSDK.Receipt { identifier = ZGDfiOuyaManager.Purchase.purchaseCoins1 } } );
			Assert.False( Profile().isOuyaFullGameUnlocked || Profile().isFullGamePrivilege );
		}
	}

	[Fact]
	public void OuyaLoginWithNoGamerNameSignsUpAGuestConsoleAccountAndLogsIn() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiMenuJobLoginOuya job = new ZGDfiMenuJobLoginOuya( null );
			job.Begin();
			Assert.True( TestWorld.StepUntil( () => job.isFetched ) );
			Assert.True( job.isSuccessful );
			Assert.Equal( "Guest", job.ans.profileCore.GetValue<string>( "name" ) );
			Assert.False( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest );
			Assert.Equal( "Guest@ou.ya", ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.email, ignoreCase: true );
		}
	}
}

using System.Collections.Generic;
using System.Threading;
using JalriNor.Skeleton;
using TalmeTro;
using UnityEngine;
using Xunit;

// Job 17 (ads, rate-us) and job 18 (Ouya) through the booted program; no ad network, store or console is there.
public class ServiceTests {
	static ZProfile Profile() { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile; }

	[Fact]
	public void WithNoAdAvailableNothingIsShownAndFullGameOwnersNeverReachTheInHouseAd() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZScriptEgoist<ZGDfiInnerAdManager>.sharedInstance.TryShowInterstitial( false );
			Assert.False( ZScriptEgoist<ZGDfiChartBoostManager>.sharedInstance.TryShowInterstitial() );
			Assert.False( ZScriptEgoist<ZGDfiExternalAdManager>.sharedInstance.IsAdAvailable() );
			ZScriptEgoist<ZGDfiExternalAdManager>.sharedInstance.TryShowAd();

			// The in-house ad's prefab is no asset here, so reaching it would throw.
			Profile().isFullGamePrivilege = true;
			Random.seed = 1;
			for ( int i = 0; i < 30; i++ ) {
				ZScriptEgoist<ZGDfiInnerAdManager>.sharedInstance.TryShowInterstitial( true );
			}
			Assert.Empty( Object.FindObjectsOfType( typeof( ZGDfiAlertView ) ) );
		}
	}

	static ZGDfiEgContext FfaEnd( int frags, bool isOpponentConnected ) {
		ZGDfiEgContext.PlayerOutcome self = new ZGDfiEgContext.PlayerOutcome { medal = ZGDfiEgContext.Medal.Golden, frags = frags, isConnected = true };
		ZGDfiEgContext.PlayerOutcome opponent = new ZGDfiEgContext.PlayerOutcome { medal = ZGDfiEgContext.Medal.Silver, isConnected = isOpponentConnected };
		return new ZGDfiEgContext( NorroRel.ZGpModeType.Ffa, new ZGDfiEgContext.FfaDef( new[] { self, opponent }, 0 ),
			TestWorld.LocalFfaConfig( 4 ) );
	}

	[Fact]
	public void RatingIsOfferedAfterAGoldFfaWinWithThreeFragsOnceMoreThanThreeSessionsHaveStarted() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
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

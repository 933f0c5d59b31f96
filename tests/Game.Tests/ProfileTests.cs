/*
 * Checks the profile made at boot: timed processes that are saved across a restart and ended by
 * the clock, and destruction that clears the profile and its files. WaitHours runs the engine
 * clock a minute per frame, so whole hours pass in a few frames.
 */
using System.Collections.Generic;
using System.IO;
using JalriNor.Skeleton;
using TalmeTro;
using UnityEngine;
using Xunit;

// The profile the start makes from the templates, its timed processes and its end.
public class ProfileTests {
	static ZGDfiProfileManager profiles { get { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance; } }

	// Runs the engine clock (and so the synced game clock) forward a minute a frame.
	static void WaitHours( int hours ) {
		float step = EngineHost.stepSeconds;
		EngineHost.stepSeconds = 60;
		try {
			// For 25 hours this is 1500 frames of 60 seconds each; finally restores the step
			// length even if a step throws.
			TestWorld.Step( hours * 60 );
		}
		finally {
			EngineHost.stepSeconds = step;
		}
	}

	[Fact]
	public void TimedProcessesSurviveARestartAndEndOnTheClockWithTheirMutatorRunBeforeTheirEnd() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			profiles.curProfile.EnableBoostingXp( 600 );
			ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.TryActivatePromotionDHud();
			// The end time is compared as a string with its value after the restart.
			string boostEnd = profiles.curProfile.TryGetProcess( "boosting_xp" ).endTimeUtc.ToString();

			world.BootToMenu();
			ZProfile profile = profiles.curProfile;
			Assert.Equal( boostEnd, profile.TryGetProcess( "boosting_xp" ).endTimeUtc.ToString() );
			var keyAtEnd = new Dictionary<string, bool>();
			// Each process id is paired with the core section key that is checked when the process
			// ends; the handler records whether that key still existed then.
			foreach ( string[] idKey in new[] { new[] { "boosting_xp", "bosting_xp" }, new[] { "processs_promotion_activated", "processs_promotion_activated" },
					new[] { "processs_league_activated", "processs_league_activated" } } ) {
				profile.TryGetProcess( idKey[0] ).eventEnd += p => keyAtEnd[idKey[0]] = profile.coreSection.HasKey( idKey[1] );
			}

			// 25 hours is long enough for the boost, the promotion, the league and the first
			// 12-hour daily mission to end.
			WaitHours( 25 );
			Assert.Equal( 3, keyAtEnd.Count );
			Assert.DoesNotContain( true, keyAtEnd.Values );
			Assert.False( profile.isBoostingXp );
			Assert.Equal( ZGDfiPromotionNum.None, profile.curPromotionNum );
			Assert.Equal( ZGDfiPromotionNum.PremiumX2, profile.prevPromotionNum );
			Assert.Equal( ZGDfiLeagueStateNum.Complete, profile.leagueStateNum );
			// The daily mission's first 12 hours ended; the next mission, set at that end, is kept.
			Assert.True( profile.IsProcessDailyMissionExist() );
			Assert.Equal( 24, profile.TryGetProcess( "processs_daily_mission_activated" ).duration.TotalHours );
		}
	}

	[Fact]
	public void DestroyedProfileCancelsItsProcessesDeletesItsFilesAndTheNextGuestStartsFromTheTemplates() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			profiles.curProfile.AddCoins( 7 );
			profiles.curProfile.EnableBoostingXp( 600 );
			bool cancelled = false;
			profiles.curProfile.TryGetProcess( "boosting_xp" ).eventCancel += p => cancelled = true;
			object changedTo = profiles.curProfile;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += p => changedTo = p;

			// Destroying raises eventProfileChanged with null, cancels the running boost and
			// empties the Profile folder.
			profiles.DestroyProfile();
			Assert.False( profiles.hasProfile );
			Assert.Null( changedTo );
			Assert.True( cancelled );
			Assert.Empty( Directory.GetFiles( Path.Combine( world.dataPath, "Profile" ) ) );

			// The next boot makes a profile from the templates again: 500 coins without the 7
			// added, and no boost.
			world.BootToMenu();
			Assert.Equal( 500, profiles.curProfile.coinCount );
			Assert.False( profiles.curProfile.isBoostingXp );
		}
	}
}

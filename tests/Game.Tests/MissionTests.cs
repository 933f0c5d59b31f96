/*
 * Checks the daily mission, achievement and league managers against the current profile, including
 * after a restart. A test changes profile data, calls BootToMenu again so the managers are rebuilt
 * from it, and then drives progress by raising a match end through the event dispatcher, as
 * EndMatch does. Rewards are paid by calling the managers directly, and time-outs come from
 * ForceEnd on the profile's named timed processes.
 */
using System.Collections.Generic;
using System.Linq;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using Xunit;

// Daily missions, achievements and leagues, run by their globs from the profile the start makes.
public class MissionTests {
	/// <summary>
	/// Read again on each access, so after a second BootToMenu it returns the profile current at
	/// that point.
	/// </summary>
	static ZProfile profile { get { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile; } }

	// The end of a free-for-all local match as the gameplay controller reports it.
	static void EndMatch( ZGDfiEgContext.Medal medal, int deltaXp ) {
		// Only this one player's outcome, with the given medal and XP gain, is in the FFA
		// definition, and the config is a local FFA one.
		var self = new ZGDfiEgContext.PlayerOutcome { medal = medal, deltaXp = deltaXp };
		var gpConfig = TestWorld.LocalFfaConfig( 1 );
		var egContext = new ZGDfiEgContext( ZGpModeType.Ffa, new ZGDfiEgContext.FfaDef( new[] { self }, 0 ), gpConfig );
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd( egContext );
	}

	[Fact]
	public void DailyMissionIsRestoredCountsMatchEndsPaysItsGradeAndTheNextAvoidsActiveAndHistory() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiDailyMissionManager missions = ZScriptEgoist<ZGDfiDailyMissionManager>.sharedInstance;
			Assert.Equal( profile.dailyMissionActiveId, missions.missionActive.id );
			// The first mission of a fresh profile runs 12 hours; the missions that follow a
			// time-out run 24, as the loop below checks.
			Assert.Equal( 12, profile.TryGetProcess( "processs_daily_mission_activated" ).duration.TotalHours );

			// The next start restores the saved mission and its counter.
			profile.GetOrSetupDailyMissionSection().SetupValue( "mission_recieve_xp", "mission_active_id" );
			// The counter is saved at 490. EndMatch adds 30 XP, which would make 520, yet the
			// counter then reads 500 and the mission is complete.
			profile.SetDailyMissionActiveData( 0, 490, false );
			world.BootToMenu();
			missions = ZScriptEgoist<ZGDfiDailyMissionManager>.sharedInstance;
			Assert.Equal( "mission_recieve_xp", missions.missionActive.id );

			var completed = new List<string>();
			// The handler must be added before EndMatch to see the grade completion; it keeps only
			// the mission ids.
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionGradeComplete += ( id, grade ) => completed.Add( id );
			EndMatch( ZGDfiEgContext.Medal.Golden, 30 );
			Assert.Equal( 500, missions.missionActive.missionMode.curCounter );
			Assert.True( missions.missionActive.isComplete );
			Assert.Equal( new[] { "mission_recieve_xp" }, completed );

			int coins = profile.coinCount;
			// Paying the reward adds 200 coins and closes the mission, both in memory and in the
			// saved section's is_closed value.
			missions.GiveReward( missions.missionActive.id, missions.missionActive.missionMode.rewards );
			Assert.Equal( coins + 200, profile.coinCount );
			Assert.True( missions.missionActive.isClosed );
			Assert.True( profile.GetOrSetupDailyMissionSection().GetValue<bool>( "is_closed" ) );

			// When its time runs out, the next mission is none of the active and the last twelve.
			for ( int i = 0; i < 5; i++ ) {
				// The history and the active id are copied before ForceEnd, since ending the
				// process sets a new active id.
				var avoided = new List<string>( profile.dailyMissionHistory ) { profile.dailyMissionActiveId };
				// Ending the process picks the next mission at once: it is saved as the active id,
				// and the new process runs 24 hours.
				profile.TryGetProcess( "processs_daily_mission_activated" ).ForceEnd();
				Assert.DoesNotContain( missions.missionActive.id, avoided );
				Assert.Equal( missions.missionActive.id, profile.dailyMissionActiveId );
				Assert.Equal( 24, profile.TryGetProcess( "processs_daily_mission_activated" ).duration.TotalHours );
			}
		}
	}

	[Fact]
	public void AchievementsResumeFromTheProfileMoveUpTheirGradesAndCloseAfterTheLast() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			// The profile is given a saved counter of 4 for ach_win_gold_medal before the restart,
			// and the restarted manager resumes from that counter.
			profile.SetAchData( "ach_win_gold_medal", 0, 4, false );
			world.BootToMenu();
			ZGDfiAchManager aches = ZScriptEgoist<ZGDfiAchManager>.sharedInstance;
			Assert.Equal( 4, aches.achList.Count );
			Assert.Equal( (object)ZGDfiAchType.Hard, aches.achList.First( item => item.id == "ach_kill_enrage" ).context );
			ZGDfiMission ach = aches.achList.First( item => item.id == "ach_win_gold_medal" );
			Assert.Equal( (object)ZGDfiAchType.Soft, ach.context );

			var completed = new List<int>();
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAchGradeComplete += ( id, grade ) => completed.Add( grade );
			// A silver medal leaves it incomplete. The gold that follows completes it, and that is
			// the only grade event, grade 0.
			EndMatch( ZGDfiEgContext.Medal.Silver, 0 );
			Assert.False( ach.isComplete );
			EndMatch( ZGDfiEgContext.Medal.Golden, 0 );
			Assert.True( ach.isComplete );
			Assert.Equal( new[] { 0 }, completed );

			// Progress mode: the next grade starts from the counter reached.
			int premium = profile.premiumCount;
			// Grade 0's reward adds 10 premium and moves to grade 1. The saved counter stays 5 and
			// becomes that grade's start, so the achievement is incomplete again.
			aches.GiveAchRewards( ach.id );
			Assert.Equal( premium + 10, profile.premiumCount );
			Assert.False( ach.isComplete );
			ZSection saved = profile.GetAchDataSection( ach.id );
			Assert.Equal( 1, saved.GetValue<int>( "cur_grade" ) );
			Assert.Equal( 5, saved.GetValue<int>( "cur_counter" ) );

			// Two more reward calls bring the premium to 60 over the start. After the last grade
			// the achievement is closed, no longer begun, and is_closed is saved.
			aches.GiveAchRewards( ach.id );
			aches.GiveAchRewards( ach.id );
			Assert.Equal( premium + 60, profile.premiumCount );
			Assert.True( ach.isClosed );
			Assert.False( ach.isBegun );
			Assert.True( profile.GetAchDataSection( ach.id ).GetValue<bool>( "is_closed" ) );
		}
	}

	[Fact]
	public void LeagueTierFollowsTheRatingItsBotsAreKeptAndTheRewardStartsTheNext() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			// A fresh profile has an active Bronze league with 19 distinct bots, all taken from
			// the names array of the league_bot_names data.
			ZGDfiLeagueManager league = ZScriptEgoist<ZGDfiLeagueManager>.sharedInstance;
			Assert.Equal( ZGDfiLeagueStateNum.Active, profile.leagueStateNum );
			Assert.Equal( ZGDfiLeagueNum.Bronze, profile.leagueActiveNum );
			ZSection data = ZDataUtility.GetData( "league_bot_names" );
			var names = Enumerable.Range( 0, data.GetArrayLength( "names" ) ).Select( i => data.GetArrayValue<string>( i, "names" ) );
			List<string> bots = league.dataBots.Select( bot => bot.name ).ToList();
			Assert.Equal( 19, bots.Distinct().Count() );
			Assert.All( bots, name => Assert.Contains( name, names ) );
			// Sorted on both sides: the league section's keys are exactly the bot names, whatever
			// their order.
			Assert.Equal( bots.OrderBy( n => n ), profile.leagueSection.allKeys.OrderBy( n => n ) );

			// A running league keeps its bots on the next start.
			world.BootToMenu();
			league = ZScriptEgoist<ZGDfiLeagueManager>.sharedInstance;
			// Compared without sorting, so the restart keeps the bots in the same order as well.
			Assert.Equal( bots, league.dataBots.Select( bot => bot.name ) );

			// The league is given a rating of 2500 and its process is forced to end, which sets
			// the Complete state; the reward call then starts a Gold league.
			profile.rating = 2500;
			profile.TryGetProcess( "processs_league_activated" ).ForceEnd();
			Assert.Equal( ZGDfiLeagueStateNum.Complete, profile.leagueStateNum );
			int premium = profile.premiumCount;
			// GetPremiumReward("bronze", 1) gives 10 premium here, which the call adds to the
			// profile.
			league.GiveRewardAndActivateNewLeague( 1, league.GetPremiumReward( "bronze", 1 ) );
			Assert.Equal( premium + 10, profile.premiumCount );
			Assert.Equal( ZGDfiLeagueStateNum.Active, profile.leagueStateNum );
			Assert.Equal( ZGDfiLeagueNum.Gold, profile.leagueActiveNum );
			// The new league's bots replace the section's keys.
			Assert.Equal( league.dataBots.Select( bot => bot.name ).OrderBy( n => n ), profile.leagueSection.allKeys.OrderBy( n => n ) );
		}
	}
}

/*
 * Drives a local match in three tests. The first goes from the FFA setup screens through the match
 * master to the build stage and the gameplay scene load. The second ends a timed FFA into medals
 * and local results, and the third runs a local challenge where the local actor's hits kill
 * dummies before its death ends the match. Each test boots to the menu through TestWorld and
 * builds scene objects by hand with the three static helpers, which HudTests reuses, and with
 * GpScene. End contexts are caught on the dispatcher's eventMatchEnd and checked again after the
 * menu scene returns.
 */
using System.Collections.Generic;
using System.Linq;
using JalriNor.Model;
using JalriNor.Skeleton;
using NorroRel;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// A local match, from the match master's setup screens to the level build, and from an end condition
// through the end-game context to the results. The menu scene's and the gameplay scene's objects are engine
// assets, so the tests create what the flow needs.
public class MatchTests {
	/// <summary>
	/// A screen controller whose type is set per object, so one class stands for every screen type
	/// the menu needs.
	/// </summary>
	class TestScreen : ZGDfiMenuScreenBaseController {
		public ZGDfiMenuScreenType type;
		public override ZGDfiMenuScreenType screenType { get { return type; } }
	}

	// The menu scene's part: the menu panel with its screens and the "!context" data storages.
	// Made right after the menu scene loads; the scene manager starts the menu two frames later.
	internal static ZGDfiMenuController CreateMenuScene( params ZGDfiMenuScreenType[] screenTypes ) {
		GameObject goContext = new GameObject( "!context" );
		goContext.AddComponent<ZGDfiMenuDataStorageSkill>();
		goContext.AddComponent<ZGDfiMenuDataStorageCharacter>();
		GameObject goMenu = new GameObject( "menu_panel" );
		ZGDfiMenuController menu = goMenu.AddComponent<ZGDfiMenuController>();
		// Root is put first, so a call with no types, as the challenge test makes, still gives the
		// menu its root screen; each screen object is named by ToScreenName.
		foreach ( ZGDfiMenuScreenType type in screenTypes.Prepend( ZGDfiMenuScreenType.Root ) ) {
			GameObject go = new GameObject( type.ToScreenName() );
			go.transform.parent = goMenu.transform;
			go.AddComponent<ZGDfiUiGridCellController>();
			TestScreen screen = go.AddComponent<TestScreen>();
			screen.type = type;
			screen.observers = new ZGDfiMenuScreenObserver[0];
		}
		TestWorld.Step( 2 );
		return menu;
	}

	// The gameplay scene's part: the camera and the gameplay controller with its module container.
	internal static ZGDfiGpController CreateGameplayScene( ZGpConfig gpConfig ) {
		GameObject camFake = new GameObject( "camera_fake" );
		camFake.AddComponent<ZGDfiGpCamera>();
		GameObject camMain = new GameObject( "camera_main" );
		camMain.transform.parent = camFake.transform;
		camMain.AddComponent<Camera>();
		camMain.AddComponent<AudioSource>();
		GameObject goGp = new GameObject( "gp_controller" );
		// The controller object is inactive while the controller and its module container are set
		// up and is activated with the container in place; gpConfig is assigned after activation,
		// before callers add modules.
		goGp.SetActive( false );
		ZGDfiGpController gp = goGp.AddComponent<ZGDfiGpController>();
		gp.goModuleContainer = new GameObject( "modules" );
		gp.goModuleContainer.transform.parent = goGp.transform;
		goGp.SetActive( true );
		gp.gpConfig = gpConfig;
		return gp;
	}

	// A player as the builder makes it; its actor (a prefab, not here) is an object that only carries the component.
	internal static ZGDfiPlayer AddPlayer( ZGDfiGpController gp, int slotIndex, ZGpModeType modeType ) {
		ZGDfiBuilderLevel builder = ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance;
		ZGDfiPlayer player = builder.BuildPlayerBase( slotIndex, ZCharacterType.Wolf, 1000, 0, null, "p" + slotIndex, false, 0 );
		builder.SetupPlayerLocal( player, modeType );
		GameObject goActor = new GameObject( "actor_" + slotIndex );
		// The actor object stays inactive and carries only the component, linked both ways with
		// its player.
		goActor.SetActive( false );
		player.actor = goActor.AddComponent<ZGDfiActor>();
		player.actor.player = player;
		// Needs a ZGDfiGpModuleStaff already on the controller; both shown callers add one first.
		gp.GetModule<ZGDfiGpModuleStaff>().ConnectPlayer( player );
		return player;
	}

	[Fact]
	public void LocalFfaGoesThroughItsSetupScreensToTheLevelBuildWithItsGpConfigAndLoadsTheGameplayScene() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiMenuController menu = CreateMenuScene( ZGDfiMenuScreenType.SetupFfaLocal, ZGDfiMenuScreenType.ArenaSelect );
			ZGDfiMatchMaster master = ZGDfiMatchMaster.Create( ZGDfiMatchMaster.MatchType.FfaLocal );
			master.Begin();
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.SetupFfaLocal ) );
			// Slot Player0 as Grim, so the config below has local slot 0 and slots[0] as Grim.
			master.GetModule<ZGDfiMatchMasterModuleFfa>().SetupCurGamerSlot( ZGDfiMenuPlayerType.Player0, ZGDfiMenuCharacterType.Grim, "me" );
			menu.NavigateWeak( ZDirWay.Forward );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.ArenaSelect ) );
			master.GetModule<ZGDfiMatchMasterModuleArena>().SetArenaType( ZGDfiMenuArenaType.Manor2 );
			menu.NavigateWeak( ZDirWay.Forward );
			// Forward from the arena screen leaves the screens for the build stage.
			Assert.IsType<ZGDfiMatchMasterStageBuildLevel>( master.curStage );

			ZGpConfig gpConfig = master.GetOrCreateGpConfig();
			Assert.Equal( ZGpModeType.Ffa, gpConfig.modeType );
			Assert.Equal( ZMediumType.Local, gpConfig.mediumType );
			ZGpConfig.FfaDef ffaDef = (ZGpConfig.FfaDef)gpConfig.modeDef;
			Assert.Equal( new[] { 0 }, ffaDef.localSlotIndexes );
			Assert.Equal( ZCharacterType.Grim, ffaDef.slots[0].characterType );
			Assert.Equal( ZGDfiMenuArenaType.Manor2.ToArenaNum(), ffaDef.arenaNum );
			Assert.Equal( ZGDfiMatchMaster.MatchType.FfaLocal, ZGDfiSceneManager.sharedInstance.menuLastConfig.matchType );

			// The build stage asks the scene manager for the gameplay scene; the master lives on across the load.
			Assert.True( TestWorld.StepUntil( () => Application.loadedLevelName == ZGDfiSceneManager.sceneGameplay ) );
			Assert.True( ZGDfiMatchMaster.isExists() );
		}
	}

	[Fact]
	public void TimerEndGivesFfaMedalsByFragsAndTheMenuOpensOnTheLocalResults() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			// Set as the FFA setup leaves it, matching the first test's check of menuLastConfig.
			ZGDfiSceneManager.sharedInstance.menuLastConfig.matchType = ZGDfiMatchMaster.MatchType.FfaLocal;
			ZGDfiGpController gp = CreateGameplayScene( TestWorld.LocalFfaConfig( 4 ) );
			// The modules and the end condition as ZGDfiBuilderLevel adds them for a local FFA.
			gp.AddModule<ZGDfiGpModuleStaff>();
			gp.AddModule<ZGDfiGpModuleTimer>();
			gp.SetEgContextProducer( gp.AddModule<ZGDfiGpModuleFfa>() );
			gp.AddEgCondition( new ZGDfiEgConditionTimer( 2f ) );
			gp.AddEgHandler( gp.AddModule<ZGDfiGpModuleLocal>() );
			// Slots 1 and 2 tie on 5 and both get Golden, in slot order; slot 0 with 2 gets Bronze
			// and slot 3 with -1 Wooden, giving the order 1, 2, 0, 3.
			int[] frags = { 2, 5, 5, -1 };
			for ( int i = 0; i < frags.Length; i++ ) {
				AddPlayer( gp, i, ZGpModeType.Ffa ).ChangeFragsBy( frags[i] );
			}
			// Slot 0 is local, so selfOutcome is slot 0, whose 50 coins are checked below.
			gp.GetModule<ZGDfiGpModuleStaff>().localSlotIndexes = new[] { 0 };
			ZGDfiEgContext egContext = null;
			ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += x => egContext = x;
			TestWorld.Step( 1 );
			gp.Begin();

			// The 2-second condition must not have fired after 45 steps but must within 30 more.
			TestWorld.Step( 45 );
			Assert.Null( egContext );
			Assert.True( TestWorld.StepUntil( () => egContext != null, 30 ) );
			Assert.True( gp.isGameEnded );
			ZGDfiEgContext.FfaDef ffaDef = (ZGDfiEgContext.FfaDef)egContext.modeDef;
			Assert.Equal( new[] { 1, 2, 0, 3 }, ffaDef.outcomes.Select( x => x.slotIndex ) );
			Assert.Equal( new[] { ZGDfiEgContext.Medal.Golden, ZGDfiEgContext.Medal.Golden, ZGDfiEgContext.Medal.Bronze, ZGDfiEgContext.Medal.Wooden },
				ffaDef.outcomes.Select( x => x.medal ) );
			Assert.Equal( 0, ffaDef.selfOutcome.slotIndex );
			Assert.True( ffaDef.outcomes[0].isFirstWinOfDay );
			Assert.Equal( 50, ffaDef.selfOutcome.deltaCoins );
			Assert.Equal( 0, ffaDef.outcomes.Sum( x => x.deltaRating ) );
			// Valor is only for network matches.
			Assert.All( ffaDef.outcomes, x => Assert.Equal( 0, x.deltaValor ) );

			// The menu scene comes back, and the end-game master shows the local results.
			Assert.True( TestWorld.StepUntil( () => Application.loadedLevelName == ZGDfiSceneManager.sceneMenu ) );
			// The menu part is rebuilt after the load, and the end-game master found there still
			// holds the same end context.
			ZGDfiMenuController menu = CreateMenuScene( ZGDfiMenuScreenType.FfaLocalResult );
			Assert.Same( egContext, ZGDfiEndGameMaster.Find().egContext );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.FfaLocalResult ) );
		}
	}
	/// <summary>
	/// Makes a child widget holding a label child and an AudioSource, then adds the control T; the
	/// AudioSource comes first so the caller can hand it to the control as its sound.
	/// </summary>
	static T Widget<T>( GameObject screen, string name, string labelName ) where T : Component {
		GameObject go = GpScene.Child( screen, name );
		GpScene.Child( go, labelName ).AddComponent<ZGDfiLabel>();
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	// A local challenge built as ZGDfiBuilderLevel builds it, in an arena holding two dummies in the local actor's
	// reach; it ends with the local actor's death, and the menu opens on the challenge's reward screen.
	[Fact]
	public void ChallengeDummiesKilledByTheLocalActorsHitsAreFragsAddTimeCountForTheMissionAndPayCoins() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			TalmeTro.ZProfile profile = ZGDfiProfileManager.sharedInstance.curProfile;
			// Makes the dummy-destroy mission the active daily mission before a second boot, after
			// which the profile is read again and the mission's counter is checked.
			profile.GetOrSetupDailyMissionSection().SetupValue( "mission_challenge_dummy_destroy", "mission_active_id" );
			profile.SetDailyMissionActiveData( 0, 0, false );
			world.BootToMenu();
			profile = ZGDfiProfileManager.sharedInstance.curProfile;
			ZGDfiSceneManager.sharedInstance.menuLastConfig.matchType = ZGDfiMatchMaster.MatchType.ChallengeLocal;
			GpScene.Arena();
			ZGDfiGpController gp = GpScene.gp;
			gp.gpConfig = new ZGpConfig { modeType = ZGpModeType.Challenge, mediumType = ZMediumType.Local, modeDef = new ZGpConfig.ChallengeDef() };
			gp.AddModule<ZGDfiGpModuleTimer>();
			gp.AddEgHandler( gp.AddModule<ZGDfiGpModuleLocal>() );
			gp.SetEgContextProducer( gp.AddModule<ZGDfiGpModuleChallenge>() );
			// Two end conditions: the local actor's death, which ends this test, and the challenge
			// timer.
			gp.AddEgCondition( new ZGDfiEgConditionActorDie() );
			gp.AddEgCondition( new ZGDfiEgConditionTimer( TalmeTro.ZConst.challengeMatchDuration ) );
			GameObject prefab = GpScene.ActorPrefab();
			// The first hit impact, inactive ones included, does 10 damage, so each 20-hp dummy
			// needs two hits.
			prefab.GetComponentsInChildren<ZGDfiImpactHit>( true )[0].GetStat( "Damage" ).baseValue = 10f;
			ZGDfiActor actor = GpScene.Spawn( prefab, 0, 0f, 0, false, ZCharacterType.Wolf, ZGpModeType.Challenge );
			gp.GetModule<ZGDfiGpModuleStaff>().localSlotIndexes = new[] { 0 };
			for ( int i = 0; i < 2; i++ ) {
				GameObject dummy = new GameObject( "dummy_" + i );
				// Both dummies stand at one point in the local actor's reach, each with a defence
				// trigger child.
				dummy.transform.position = new Vector3( 0.6f, 0.5f, 0f );
				dummy.AddComponent<ZGDfiDummy>().hp = 20f;
				GpScene.Trigger<ZGDfiDefenceTrigger>( GpScene.Child( dummy, "defence_trigger" ), 1f );
			}
			GpScene.Layers();
			float added = 0f;
			ZGDfiEventDispatcher.sharedInstance.eventSecondsAdded += seconds => added += seconds;
			TestWorld.Step( 2 );
			gp.Begin();
			TestWorld.Step( 10 );

			// Three LeftShift taps drive the local actor's hits; within 20 steps both dummies must
			// be gone.
			for ( int i = 0; i < 3; i++ ) {
				GameplayTests.Tap( KeyCode.LeftShift );
			}
			TestWorld.Step( 20 );
			Assert.Empty( Object.FindObjectsOfType( typeof( ZGDfiDummy ) ) );
			Assert.Equal( 2, actor.player.frags );
			// Each of the two kills adds challengeTimeDeltaKill seconds and one to the mission
			// counter.
			Assert.Equal( 2 * TalmeTro.ZConst.challengeTimeDeltaKill, added );
			Assert.Equal( 2, ZGDfiDailyMissionManager.sharedInstance.missionActive.missionMode.curCounter );

			// Coins before the match ends; the reward must add CalculateChallengeDeltaCoins for
			// two frags to this.
			int coins = profile.coinCount;
			ZGDfiEgContext egContext = null;
			ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += x => egContext = x;
			// 1000 damage kills the actor and fires the actor-die condition.
			actor.aspectHealth.HandleDamage( 1000f, null );
			Assert.True( TestWorld.StepUntil( () => egContext != null ) );
			Assert.True( TestWorld.StepUntil( () => Application.loadedLevelName == ZGDfiSceneManager.sceneMenu ) );
			// The labels' text generator is made again in the menu scene, and the reward screen is
			// built before CreateMenuScene so it exists when the menu starts.
			new GameObject( "!flying_text_3d_generator(Clone)" ).AddComponent<FlyingText3D.FlyingText>();
			GameObject goScreen = new GameObject( ZGDfiMenuScreenType.ChallengeLocalReward.ToScreenName() );
			goScreen.AddComponent<ZGDfiUiGridCellController>();
			ZGDfiScreenRewardChallengeLocalController reward = goScreen.AddComponent<ZGDfiScreenRewardChallengeLocalController>();
			reward.observers = new ZGDfiMenuScreenObserver[0];
			reward.profileCoinCountControl = Widget<ZGDfiMenuProfileCoinControl>( goScreen, "profile_coins", "lbl_coin" );
			reward.profileCoinCountControl.drivenActions = new List<ZGDfiAction>();
			reward.egmCoinControl = Widget<ZGDfiMenuEgmCoinControl>( goScreen, "coins", "lbl_coin" );
			reward.egmCoinControl.audioAddCoin = reward.egmCoinControl.GetComponent<AudioSource>();
			reward.egmFragControl = Widget<ZGDfiMenuEgmFragControl>( goScreen, "frags", "lbl_frag" );
			reward.egmFragControl.audioAddFrag = reward.egmFragControl.GetComponent<AudioSource>();
			reward.fragRecord = GpScene.Child( goScreen, "frag_record" ).transform;
			reward.lblFragBest = GpScene.Child( goScreen, "lbl_frag_best" ).AddComponent<ZGDfiLabel>();
			// Adds only the root screen; the reward screen built above must then be shown.
			CreateMenuScene();
			Assert.True( reward.isShown );
			Assert.Equal( coins + ZGDfiGpUtility.CalculateChallengeDeltaCoins( 2 ), profile.coinCount );
			Assert.Equal( 2, profile.challengeLocalFragCount );
		}
	}
}

/*
 * Builds a gameplay scene for a four-slot local FFA with a 65-second timer and assembles the HUD
 * conductor by hand with a player controller and a timer controller. It then checks that gameplay
 * events reach the views those controllers instantiate. A player connecting in the local slot gets
 * a view with its local icon on, and a frag change updates that view's label. Starting the match
 * shows the countdown, which falls by one second after 31 steps.
 */
using NorroRel;
using UnityEngine;
using Xunit;

// The in-game HUD's controllers and views, driven by dispatcher events.
public class HudTests {
	/// <summary>
	/// Creates a named object under parent and returns the new component T on it; under the
	/// inactive shelf this keeps the view templates inactive.
	/// </summary>
	static T AddChild<T>( GameObject parent, string name ) where T : Component {
		GameObject go = new GameObject( name );
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void PlayerConnectFragsAndSecondsLeftReachTheHudViews() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiGpController gp = MatchTests.CreateGameplayScene( TestWorld.LocalFfaConfig( 4 ) );
			// Slot 1 is the local slot, so the player added in slot 1 below must show iconIsLocal.
			gp.AddModule<ZGDfiGpModuleStaff>().localSlotIndexes = new[] { 1 };
			gp.AddModule<ZGDfiGpModuleTimer>();
			// 65 seconds is one minute five, hence the "01:05" expected once the match begins.
			gp.AddEgCondition( new ZGDfiEgConditionTimer( 65f ) );

			// The HUD's scene object and the view prefabs its controllers instantiate (engine assets), on an inactive shelf.
			GameObject shelf = new GameObject( "prefabs" );
			shelf.SetActive( false );
			ZGDfiHudPlayerView playerView = AddChild<ZGDfiHudPlayerView>( shelf, "player_view" );
			playerView.iconPlayer = AddChild<UISprite>( playerView.gameObject, "icon" );
			playerView.iconIsLocal = AddChild<UISprite>( playerView.gameObject, "icon_local" );
			playerView.fragsLabel = AddChild<ZGDfiLabel>( playerView.gameObject, "frags" );
			ZGDfiHudTimerView timerView = AddChild<ZGDfiHudTimerView>( shelf, "timer_view" );
			timerView.timeLabel = AddChild<ZGDfiLabel>( timerView.gameObject, "time" );
			GameObject goHud = new GameObject( "!hud" );
			// The HUD object stays inactive while its parts are added and is activated only after
			// the camera and the modules child exist.
			goHud.SetActive( false );
			goHud.AddComponent<UIRoot>();
			AddChild<Camera>( goHud, "camera" );
			new GameObject( "modules" ).transform.parent = goHud.transform;
			ZGDfiHudConductor hud = goHud.AddComponent<ZGDfiHudConductor>();
			goHud.SetActive( true );
			// The labels' text generator, a Resources prefab, as it stands once instantiated.
			new GameObject( "!flying_text_3d_generator(Clone)" ).AddComponent<FlyingText3D.FlyingText>();

			// The controllers as ZGDfiBuilderLevel adds them to the conductor.
			ZGDfiHudPlayerController playerController = new GameObject( "players" ).AddComponent<ZGDfiHudPlayerController>();
			playerController.prefabPlayerView = playerView;
			hud.AddModule( playerController.gameObject );
			ZGDfiHudTimerController timerController = new GameObject( "timer" ).AddComponent<ZGDfiHudTimerController>();
			timerController.viewPrefab = timerView.gameObject;
			hud.AddModule( timerController.gameObject );
			TestWorld.Step( 2 );

			ZGDfiPlayer player = MatchTests.AddPlayer( gp, 1, ZGpModeType.Ffa );
			ZGDfiHudPlayerView view = playerController.GetComponentInChildren<ZGDfiHudPlayerView>();
			Assert.True( view.iconIsLocal.gameObject.activeSelf );
			player.ChangeFragsBy( 3 );
			Assert.Equal( "3", view.fragsLabel.text );

			gp.Begin();
			ZGDfiLabel timeLabel = timerController.GetComponentInChildren<ZGDfiHudTimerView>().timeLabel;
			Assert.Equal( "01:05", timeLabel.text );
			TestWorld.Step( 31 );
			Assert.Equal( "01:04", timeLabel.text );
		}
	}
}

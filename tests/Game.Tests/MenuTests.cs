/*
 * Drives the menu controller, the alert job, activity views, the grid cursor and the Dhud through
 * a booted test world, building each scene's objects by hand. SupplyAssets sets the popup
 * manager's private sound fields by reflection and adds the popup camera and the text generator.
 * BuildMenu calls it, adds the root screen, the asked-for screens and the info panel, steps one
 * frame, then starts the menu on Root. Key and Tap press during one engine step and release during
 * the next, so each check sees a whole press and release. Each test runs inside a TestWorld
 * disposed at its end.
 */
using System.Reflection;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;
using TalmeTro;
using UnityEngine;
using Xunit;

// Menus (screen stack, panels, alerts, activity, grid cursor) and the NGUI Dhud's password gate.
public class MenuTests {
	/// <summary>
	/// Screen whose type is set per instance, so this one class stands in for every screen type
	/// BuildMenu is given.
	/// </summary>
	class TestScreen : ZGDfiMenuScreenBaseController {
		public ZGDfiMenuScreenType type;
		public override ZGDfiMenuScreenType screenType { get { return type; } }
	}

	/// <summary>
	/// Panel that always reports the Info type; BuildMenu names its object with that type's canvas
	/// name.
	/// </summary>
	class TestPanel : ZGDfiMenuPanelBaseController {
		public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.Info; } }
	}

	/// <summary>
	/// Counts the OnClick messages reaching its object, so a test can see whether a press on a grid
	/// cell was delivered.
	/// </summary>
	class ClickCounter : MonoBehaviour {
		public int clicks;
		void OnClick() { clicks++; }
	}

	// The assets' part, after the boot: the popup camera with its container, the popup sounds and the text generator.
	internal static void SupplyAssets() {
		// One object carries all three audio sources: each loop pass adds a new AudioSource to it
		// and stores that source in one field of the shared popup manager.
		GameObject sounds = new GameObject( "popup_sounds" );
		foreach ( string field in new[] { "_showAudioSource", "_btnClickNormalAudioSource", "_btnClickLockedAudioSource" } ) {
			// The fields are private instance fields, so they are set through reflection; if a
			// field is renamed, GetField returns null and the SetValue call throws.
			typeof( ZGDfiPopupViewManager ).GetField( field, BindingFlags.NonPublic | BindingFlags.Instance )
				.SetValue( ZScriptEgoist<ZGDfiPopupViewManager>.sharedInstance, sounds.AddComponent<AudioSource>() );
		}
		GameObject popupCamera = new GameObject( "popup_camera" );
		popupCamera.AddComponent<Camera>();
		// The container is made a child of the popup camera before the popup view controller is
		// added to that camera's object.
		new GameObject( "popup_view_container" ).transform.parent = popupCamera.transform;
		popupCamera.AddComponent<ZGDfiPopupViewController>();
		GameObject generator = new GameObject( "!flying_text_3d_generator(Clone)" );
		generator.AddComponent<FlyingText3D.FlyingText>();
	}

	/// <summary>
	/// Creates a named child of parent that carries a grid cell controller beside the requested
	/// component, and returns that component; screens, the panel and the left grid cell are all
	/// made this way.
	/// </summary>
	static T AddCanvas<T>( Transform parent, string name ) where T : Component {
		GameObject go = new GameObject( name );
		go.transform.parent = parent;
		go.AddComponent<ZGDfiUiGridCellController>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The object is named with type.ToScreenName(), the same name FindScreen looks up. Observers
	/// get an empty array rather than null.
	/// </summary>
	static TestScreen AddScreen( Transform parent, ZGDfiMenuScreenType type ) {
		TestScreen screen = AddCanvas<TestScreen>( parent, type.ToScreenName() );
		screen.type = type;
		screen.observers = new ZGDfiMenuScreenObserver[0];
		return screen;
	}

	// The menu scene's part: the menu panel with a root screen, the given screens and the info panel, started on root.
	static ZGDfiMenuController BuildMenu( params ZGDfiMenuScreenType[] types ) {
		SupplyAssets();
		GameObject goMenu = new GameObject( "menu_panel" );
		ZGDfiMenuController menu = goMenu.AddComponent<ZGDfiMenuController>();
		// Root is always added first, so passing Root among the types would create a second object
		// with the same name.
		AddScreen( goMenu.transform, ZGDfiMenuScreenType.Root );
		foreach ( ZGDfiMenuScreenType type in types ) {
			AddScreen( goMenu.transform, type );
		}
		AddCanvas<TestPanel>( goMenu.transform, ZGDfiMenuPanelType.Info.ToCanvasName() );
		// One frame runs after all objects exist and before StartMenu is called.
		TestWorld.Step( 1 );
		menu.StartMenu( ZGDfiMenuScreenType.Root );
		return menu;
	}

	/// <summary>
	/// GameObject.Find matches by name and returns only active objects, so the screen's object must
	/// be active when this is called.
	/// </summary>
	static TestScreen FindScreen( ZGDfiMenuScreenType type ) { return GameObject.Find( type.ToScreenName() ).GetComponent<TestScreen>(); }

	[Fact]
	public void CharacterManageMasterWalksItsScreensAndBackFromTheFirstCancelsToRoot() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiMenuController menu = BuildMenu( ZGDfiMenuScreenType.CharacterManage, ZGDfiMenuScreenType.Upgrade );
			ZGDfiCharacterManageMaster.Create( ZGDfiCharacterManageMaster.CharacterManageType.CharacterManage ).Begin();
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.CharacterManage ) );
			menu.NavigateWeak( ZDirWay.Forward );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.Upgrade ) );
			menu.NavigateWeak( ZDirWay.Backward );
			menu.NavigateWeak( ZDirWay.Backward );
			TestWorld.Step( 1 );
			Assert.False( ZGDfiCharacterManageMaster.isExists() );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.Root ) );
		}
	}

	/// <summary>
	/// Presses key during one engine step and releases it during the next.
	/// </summary>
	static void Key( KeyCode key ) {
		Input.SetKey( key, true );
		EngineHost.Step();
		Input.SetKey( key, false );
		EngineHost.Step();
	}

	/// <summary>
	/// Counts the activity view objects that exist, not the owners that retain an activity.
	/// </summary>
	static int ActivityViews() { return Object.FindObjectsOfType( typeof( ZGDfiActivityView ) ).Length; }

	[Fact]
	public void MenuScreensStackPanelsShowAndBackReturnsToTheScreenBelow() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiMenuController menu = BuildMenu( ZGDfiMenuScreenType.Options, ZGDfiMenuScreenType.Credits );
			TestScreen root = FindScreen( ZGDfiMenuScreenType.Root ), options = FindScreen( ZGDfiMenuScreenType.Options );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.Root ) && root.isShown );
			// Two strong forwards stack Options and then Credits above Root; each weak back pops
			// one screen, so the shown screen goes Credits, Options, Root.
			menu.NavigateStrong( ZDirWay.Forward, ZGDfiMenuScreenType.Options );
			menu.NavigateStrong( ZDirWay.Forward, ZGDfiMenuScreenType.Credits );
			menu.NavigateWeak( ZDirWay.Backward );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.Options ) && options.isShown && !root.isShown );
			menu.NavigateWeak( ZDirWay.Backward );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.Root ) && !options.isShown );
			// A hidden screen's cells stay locked; the shown one's are open.
			Assert.True( options.GetComponent<ZGDfiUiGridCellController>().isLocked );
			Assert.False( root.GetComponent<ZGDfiUiGridCellController>().isLocked );

			// The panel's state is set apart from the screen stack, and IsPanelShown follows each
			// change.
			menu.ChangePanelState( ZGDfiMenuPanelType.Info, true );
			Assert.True( menu.IsPanelShown( ZGDfiMenuPanelType.Info ) );
			menu.ChangePanelState( ZGDfiMenuPanelType.Info, false );
			Assert.False( menu.IsPanelShown( ZGDfiMenuPanelType.Info ) );
		}
	}

	[Fact]
	public void AlertStashesTheActivityOfTwoOwnersUntilAnsweredAndTheActivityStaysUntilBothRelease() {
		// Two owners retain the activity but only one view exists. Showing the alert removes that
		// view, answering the alert brings it back, and it stays until the second owner releases.
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			SupplyAssets();
			object owner1 = new object(), owner2 = new object();
			ZActivityUtility.RetainActivity( owner1, ZLocUtility.DevString( "loading" ) );
			ZActivityUtility.RetainActivity( owner2, ZLocUtility.DevString( "saving" ) );
			TestWorld.Step( 1 );
			Assert.Equal( 1, ActivityViews() );

			ZGDfiJobShowAlert job = new ZGDfiJobShowAlert( ZLocUtility.DevString( "title" ), ZLocUtility.DevString( "message" ), -1, true, true,
				ZLocUtility.DevString( "no" ), ZLocUtility.DevString( "yes" ) );
			job.Begin();
			TestWorld.Step( 1 );
			Assert.Equal( 0, ActivityViews() );
			GameObject yes = null;
			// The yes button is the one whose tag prints as 1; the job's answer then reports
			// button index 1.
			foreach ( ZGDfiPopupViewBtn btn in job.alertView.GetComponentsInChildren<ZGDfiPopupViewBtn>() ) {
				if ( btn.buttonTag.ToString() == "1" ) {
					yes = btn.gameObject;
				}
			}
			// Press down, press up and click are sent in this order, as NGUI delivers a tap,
			// before one frame lets the job fetch its answer.
			yes.SendMessage( "OnPress", true, SendMessageOptions.DontRequireReceiver );
			yes.SendMessage( "OnPress", false, SendMessageOptions.DontRequireReceiver );
			yes.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
			TestWorld.Step( 1 );
			Assert.True( job.isFetched && job.isSuccessful );
			Assert.Equal( 1, job.ans.btnIndex );
			Assert.Equal( 1, ActivityViews() );

			// Releasing owner1 leaves the view in place, because owner2 still retains the
			// activity.
			ZActivityUtility.ReleaseActivity( owner1 );
			TestWorld.Step( 1 );
			Assert.Equal( 1, ActivityViews() );
			ZActivityUtility.ReleaseActivity( owner2 );
			TestWorld.Step( 1 );
			Assert.Equal( 0, ActivityViews() );
		}
	}

	[Fact]
	public void KeyboardGamepadJoinsMovesTheCursorPressesTheCellAndAnOverlayStateLocksIt() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			SupplyAssets();
			GameObject goGrid = new GameObject( "grid" );
			ZGDfiUiGridCellController cells = goGrid.AddComponent<ZGDfiUiGridCellController>();
			// left is made through AddCanvas, so it also carries its own grid cell controller;
			// right is a bare cell placed 200 units to the right of it.
			ZGDfiUiGridCellBase left = AddCanvas<ZGDfiUiGridCellBase>( goGrid.transform, "left" );
			ZGDfiUiGridCellBase right = new GameObject( "right" ).AddComponent<ZGDfiUiGridCellBase>();
			right.transform.parent = goGrid.transform;
			right.transform.localPosition = new Vector3( 200, 0, 0 );
			ClickCounter rightClicks = right.gameObject.AddComponent<ClickCounter>();
			// isDefaultSelect is set before Init, and Init is given null.
			left.isDefaultSelect = true;
			cells.Init( null );
			TestWorld.Step( 1 );

			Key( KeyCode.Insert );
			Assert.True( left.isFocused );
			Key( KeyCode.D );
			Assert.True( right.isFocused && !left.isFocused );
			Key( KeyCode.LeftControl );
			Assert.Equal( 1, rightClicks.clicks );

			// The overlay object is the owner of the pushed state; PopUiState is given the same
			// object.
			object overlay = new object();
			ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.PushUiState( overlay );
			Assert.True( right.isLocked && !right.isFocused );
			Key( KeyCode.A );
			Key( KeyCode.LeftControl );
			Assert.Equal( 1, rightClicks.clicks );
			ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.PopUiState( overlay );
			Assert.True( right.isFocused && !right.isLocked );
		}
	}

	/// <summary>
	/// A one-finger touch begins during one step and ends during the next at the same point, then
	/// the touches are cleared so later steps see none.
	/// </summary>
	static void Tap( float x, float y ) {
		Input.SetTouches( new Touch { fingerId = 0, position = new Vector2( x, y ), phase = TouchPhase.Began } );
		EngineHost.Step();
		Input.SetTouches( new Touch { fingerId = 0, position = new Vector2( x, y ), phase = TouchPhase.Ended } );
		EngineHost.Step();
		Input.SetTouches();
	}

	[Fact]
	public void DhudOpensOnTheFourZoneTapPatternOrTheHomeKeyAndAWrongPatternKeepsItShut() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GameObject dhud = new GameObject( "dhud" );
			dhud.AddComponent<ZGDfiDhudController>();
			TestWorld.Step( 1 );
			// Passing true also finds children whose objects are inactive; the Dhud gets one frame
			// before this lookup.
			ZGDfiDhudMenu root = dhud.GetComponentsInChildren<ZGDfiDhudMenu>( true )[0];

			// The zones of the left half: top-left, top-right, bottom-left, bottom-right.
			Tap( 480, 540 ); Tap( 160, 540 ); Tap( 160, 180 ); Tap( 480, 180 );
			// The order top-right, top-left, bottom-left, bottom-right keeps it shut.
			Assert.False( root.isShown );
			// The first three taps of the right order, top-left, top-right and bottom-left, do not
			// open it yet.
			Tap( 160, 540 ); Tap( 480, 540 ); Tap( 160, 180 );
			Assert.False( root.isShown );
			// The fourth tap, bottom-right, completes the pattern and opens the root menu.
			Tap( 480, 180 );
			Assert.True( root.isShown );

			// Home toggles the menu: the first press closes it and the second opens it again.
			Key( KeyCode.Home );
			Assert.False( root.isShown );
			Key( KeyCode.Home );
			Assert.True( root.isShown );
		}
	}
}

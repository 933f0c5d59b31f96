/*
 * Tests Dhud menus and the log tools. A module's menu is built from slash paths and opened one
 * press at a time through the host's simulated GUI button, with a lock on one branch. The NGUI
 * controller's items are clicked by message. A log file is parsed on a job into per-stream slices,
 * which a filter selects by parent stream and narrows with ignored streams.
 */
using System.IO;
using JalriNor;
using JalriNor.Global;
using JalriNor.Global.Dhud;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// Log streams sliced, parsed and filtered; OnGUI and NGUI Dhud menus built from paths, with locks.
public class DhudTests {
	/// <summary>
	/// Static fields let the test flip the lock and read the count without reaching the module
	/// instance.
	/// </summary>
	class CheatsModule : ZDhudModule {
		public static bool isUnlocked;
		public static int coins;

		protected override void DoSetup() {
			menuBuilder.AddButton( "Dev/Cheats/give_coins", null, x => coins++ );
			// While isUnlocked is false, pressing items under Dev/Cheats does nothing, as the
			// first give_coins press after opening shows.
			menuBuilder.AddUnlockCondition( "Dev/Cheats", () => isUnlocked );
			menuBuilder.ShowDhud();
		}
	}

	/// <summary>
	/// Names the button the host reports as pressed for exactly one step, then clears it, so each
	/// call is a single press.
	/// </summary>
	static void Press( string button ) {
		GUI.hostPressedButton = button;
		EngineHost.Step();
		GUI.hostPressedButton = null;
	}

	[Fact]
	public void MenuFromPathsOpensStepByStepAndALockedItemDoesNothing() {
		EngineHost.Reset();
		CheatsModule.isUnlocked = false;
		CheatsModule.coins = 0;
		new GameObject( "dhud" ).AddComponent<CheatsModule>();
		EngineHost.Step();
		// give_coins is not shown at the top level, so this press counts nothing until Dev and
		// Cheats are opened.
		Press( "give_coins" );
		Assert.Equal( 0, CheatsModule.coins );

		Press( "Dev" );
		Press( "Cheats" );
		Press( "give_coins" );
		Assert.Equal( 0, CheatsModule.coins );
		CheatsModule.isUnlocked = true;
		// The lock is checked at the press itself, so the same open menu pays once isUnlocked
		// turns true.
		Press( "give_coins" );
		Assert.Equal( 1, CheatsModule.coins );
	}

	// NGUI's camera sends OnClick to the item under the tap, a frame after it is shown at the earliest.
	static void Click( GameObject dhud, string itemName ) {
		// Steps first, so items shown by the previous click exist before the search; inactive
		// items are searched too, and a missing name throws.
		EngineHost.Step();
		foreach ( ZGDfiDhudItem item in dhud.GetComponentsInChildren<ZGDfiDhudItem>( true ) ) {
			if ( item.itemName == itemName ) {
				item.SendMessage( "OnClick" );
				return;
			}
		}
		throw new System.InvalidOperationException( "no item " + itemName );
	}

	[Fact]
	public void DhudModulesBuildMenusFromPathsWhoseItemsEditTheClockAndTheProfile() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GameObject dhud = new GameObject( "dhud" );
			dhud.AddComponent<ZGDfiDhudController>();
			dhud.AddComponent<ZGDfiDhudModuleTime>();
			dhud.AddComponent<ZGDfiDhudModuleProfile>();
			TestWorld.Step( 1 );
			// The password key opens both the NGUI Dhud and the OnGUI one.
			Input.SetKey( KeyCode.Home, true );
			EngineHost.Step();
			Input.SetKey( KeyCode.Home, false );

			Click( dhud, "Time" );
			Click( dhud, "Dev sync" );
			Assert.True( ZTimeManager.sharedInstance.isDevSyncEnabled );

			TalmeTro.ZProfile profile = ZGDfiProfileManager.sharedInstance.curProfile;
			int coins = profile.coinCount;
			Press( "Profile" );
			Press( "Coins" );
			Press( "Add 100 coins" );
			Assert.Equal( coins + 100, profile.coinCount );
		}
	}

	/// <summary>
	/// Starts a parse job and waits up to 200 rounds of a 5 ms sleep plus a host step; an Update
	/// right after a finished parse of an unchanged file returns null.
	/// </summary>
	static void Parse( ZLogParser parser ) {
		ZIJob job = parser.Update();
		for ( int i = 0; i < 200 && !job.isFetched; i++ ) {
			System.Threading.Thread.Sleep( 5 );
			EngineHost.Step();
		}
		Assert.True( job.isSuccessful );
		Assert.Null( parser.Update() );
	}

	[Fact]
	public void LogIsSlicedByStreamsAndFilteredByParentStreams() {
		EngineHost.Reset();
		// The parse runs as a job, so the job manager glob is created and loaded first.
		ZScriptGlob<JalriNorJobManager>.CreateInstance( new GameObject( "globs" ).transform ).Load();
		string file = Path.GetTempFileName();
		try {
			File.WriteAllText( file, "10:00:00.000[Info:app] start\n10:00:00.100[Info:net/photon] connect\n" +
				"10:00:00.200[Warning:app] slow\n10:00:00.300[Info:net/photon] joined\n" );
			ZLogParser parser = new ZLogParser( file );
			ZLogFilter filter = new ZLogFilter( parser );
			filter.TryAddActiveStream( "net" );
			Parse( parser );

			// The first line takes 29 bytes (12 for the time, 10 for the bracket, 6 for " start",
			// 1 for the newline), so the second starts at 29 and runs 37 before its newline.
			Assert.Equal( new ZLogSlice( 29, 37 ), parser.allGlossaries["net/photon"][0] );
			Assert.Equal( 2, filter.sliceCount );
			// Making "net" active takes its child net/photon: two slices, the second at 29 + 38 =
			// 67 + 31 = 98.
			Assert.Equal( 98, filter.GetSliceAtIndex( 1 ).offset );

			// Only the appended tail is parsed again.
			File.AppendAllText( file, "10:00:01.000[Info:app] end\n" );
			Parse( parser );
			// With _all active and net/photon ignored, the three app lines remain, at 0, 67 and 98
			// + 37 = 135.
			filter.TryAddActiveStream( "_all" );
			filter.TryAddIgnoredStream( "net/photon" );
			Assert.Equal( 3, filter.sliceCount );
			int[] offsets = { 0, 67, 135 };
			for ( int i = 0; i < offsets.Length; i++ ) {
				Assert.Equal( offsets[i], filter.GetSliceAtIndex( i ).offset );
			}
			// Offset 70 lies inside the slice that starts at 67, so that slice is the nearest.
			Assert.True( filter.TryGetSliceNearestToOffset( 70, out ZLogSlice nearest ) );
			Assert.Equal( 67, nearest.offset );
		}
		finally {
			File.Delete( file );
		}
	}
}

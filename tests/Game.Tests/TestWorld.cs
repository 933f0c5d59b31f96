using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The scene's part for the tests: a fresh engine world and backends, a data folder of the test's own, and
// the program's boot component as the first scene holds it.
public sealed class TestWorld : IDisposable {
	public readonly string dataPath;

	public TestWorld() {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.Reset();
		// The program's random picks (daily mission, bots, ads) are the same on every run.
		UnityEngine.Random.seed = 1;
		PlayerIOClient.PlayerIO.hostReset();
		ExitGames.Client.Photon.PhotonStandInServer.Reset();
		FacebookSNS.hostReset();
		Billing.BillingService.ResetForTest();
		dataPath = Directory.CreateTempSubdirectory( "game_tests_" ).FullName;
		EngineHost.SetPersistentDataPath( dataPath );
	}

	// Boots the program as the start does and runs frames until the menu scene is up; setUp adds a test's
	// own engine assets or host settings.
	public void BootToMenu( Action setUp = null ) {
		EngineHost.Reset();
		Program.AddPrefabs();
		setUp?.Invoke();
		new GameObject( "!glob_loader" ).AddComponent<ZGDfiGlobLoader>();
		Assert( StepUntil( () => Application.loadedLevelName == ZGDfiSceneManager.sceneMenu ), "the menu scene was not reached" );
	}

	// A local free-for-all's config as the match master sets it up: slots for the players, the first one local.
	public static NorroRel.ZGpConfig LocalFfaConfig( int playersCount ) {
		var ffa = new NorroRel.ZGpConfig.FfaDef();
		for ( int i = 0; i < playersCount; i++ ) {
			ffa.SetSlot( i, new NorroRel.ZGpConfig.Slot() );
		}
		ffa.localSlotIndexes.Add( 0 );
		return new NorroRel.ZGpConfig { modeType = NorroRel.ZGpModeType.Ffa, mediumType = NorroRel.ZMediumType.Local, modeDef = ffa };
	}

	public static void Step( int frames ) {
		for ( int i = 0; i < frames; i++ ) {
			EngineHost.Step();
		}
	}

	public static bool StepUntil( Func<bool> isDone, int maxFrames = 900 ) {
		for ( int i = 0; i < maxFrames && !isDone(); i++ ) {
			EngineHost.Step();
		}
		return isDone();
	}

	static void Assert( bool condition, string message ) {
		if ( !condition ) {
			throw new InvalidOperationException( message );
		}
	}

	public void Dispose() {
		EngineHost.Reset();
		Directory.Delete( dataPath, true );
	}
}

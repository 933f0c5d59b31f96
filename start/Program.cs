using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

// The engine's part of the start: the first scene's objects, then the frame loop.
public static class Program {
	public static int Main( string[] args ) {
		// The profile writes and reads its times in the current culture: one fixed culture for every run.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		double seconds = args.Length > 0 ? double.Parse( args[0], CultureInfo.InvariantCulture ) : 0;
		AddPrefabs();
		new GameObject( "!glob_loader" ).AddComponent<ZGDfiGlobLoader>();
		Console.WriteLine( "start: running frames" + ( seconds > 0 ? " for " + seconds + " s" : "" ) );
		EngineHost.Run( seconds );
		Console.WriteLine( "start: stopped after " + EngineHost.frameCount + " frames" );
		return 0;
	}

	// The prefab that the UI grid loads by name (an engine asset), built under an inactive, persistent shelf:
	// the cursor, with its sprite.
	public static void AddPrefabs() {
		GameObject shelf = new GameObject( "prefabs" );
		shelf.SetActive( false );
		Object.DontDestroyOnLoad( shelf );
		GameObject cursor = new GameObject( "gamepad_cursor" );
		cursor.transform.parent = shelf.transform;
		cursor.AddComponent<ZGDfiCursor>();
		new GameObject( "spt_cursor" ).AddComponent<UISprite>().transform.parent = cursor.transform;
		EngineHost.AddAsset( "gamepad_cursor", cursor );
	}
}

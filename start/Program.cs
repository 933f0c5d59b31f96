using System;
using System.Globalization;
using UnityEngine;

// The engine's part of the start: the first scene's objects, then the frame loop (../shared/DESIGN.md, "The start").
public static class Program {
	public static int Main( string[] args ) {
		// The profile writes and reads its times in the current culture: one fixed culture for every run.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		double seconds = args.Length > 0 ? double.Parse( args[0], CultureInfo.InvariantCulture ) : 0;
		new GameObject( "!glob_loader" ).AddComponent<ZGDfiGlobLoader>();
		Console.WriteLine( "start: running frames" + ( seconds > 0 ? " for " + seconds + " s" : "" ) );
		EngineHost.Run( seconds );
		Console.WriteLine( "start: stopped after " + EngineHost.frameCount + " frames" );
		return 0;
	}
}

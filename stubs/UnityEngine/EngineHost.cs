// Stand-in for the Unity engine's player loop (not Unity): the host API that start/ and the tests use
// to create the first objects and to step or run frames.
using System;
using System.Diagnostics;

namespace UnityEngine {
	public static class EngineHost {
		public static bool quitRequested;
		public static int frameCount;

		public static void Step() {
			frameCount++;
		}

		// Runs frames until the program quits or the seconds (real time) have passed; 0 or less: until it quits.
		public static void Run( double seconds ) {
			Stopwatch watch = Stopwatch.StartNew();
			while ( !quitRequested && ( seconds <= 0 || watch.Elapsed.TotalSeconds < seconds ) ) {
				Step();
				System.Threading.Thread.Sleep( 1 );
			}
		}
	}
}

// Stand-in for UnityEngine.Application, its scene and lifetime part (not Unity). Scenes are engine assets and are
// not written: a load replaces the non-persistent objects with an empty scene of that name (EngineHost).
using System;
using System.IO;

namespace UnityEngine {
	public static partial class Application {
		internal static string _loadedLevelName = "";
		static string _persistentDataPath;

		public static string loadedLevelName { get { return _loadedLevelName; } }

		// Adds the level's objects to the scene; no scene is written, so it adds nothing. Done on a later frame.
		public static AsyncOperation LoadLevelAdditiveAsync( string levelName ) {
			return EngineHost.QueueLevelLoad( levelName, true );
		}

		// Replaces the scene's non-persistent objects with the (empty) scene of that name at the end of the frame.
		public static void LoadLevel( string levelName ) {
			LoadLevelAsync( levelName );
		}

		public static AsyncOperation LoadLevelAsync( string levelName ) {
			return EngineHost.QueueLevelLoad( levelName, false );
		}

		public static void Quit() { EngineHost.quitRequested = true; }

		// GAME_DATA_PATH if set, else ~/.local/share/game; tests may set their own folder.
		public static string persistentDataPath {
			get {
				if ( _persistentDataPath == null ) {
					string env = Environment.GetEnvironmentVariable( "GAME_DATA_PATH" );
					_persistentDataPath = !string.IsNullOrEmpty( env ) ? env
						: Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), ".local", "share", "game" );
				}
				Directory.CreateDirectory( _persistentDataPath );
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}
	}
}

// Stand-in for the Unity engine (not Unity): the platform part of Application: a desktop Linux player unless the host
// says another platform (EngineHost.SetPlatform), not the editor. Level loads, persistentDataPath and Quit are in the
// other part (Application.Scenes.cs).
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine {
	public static partial class Application {
		internal static RuntimePlatform _platform = RuntimePlatform.LinuxPlayer;
		public static RuntimePlatform platform => _platform;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath => AppContext.BaseDirectory;

		// The language of the current culture, by its English name; English when it has none the engine knows.
		public static SystemLanguage systemLanguage {
			get {
				CultureInfo c = CultureInfo.CurrentUICulture;
				while ( !c.IsNeutralCulture && !Equals( c.Parent, CultureInfo.InvariantCulture ) && c.Parent != c ) c = c.Parent;
				var name = new StringBuilder();
				foreach ( char ch in c.EnglishName ) if ( char.IsLetter( ch ) ) name.Append( ch );
				return Enum.TryParse( name.ToString(), out SystemLanguage lang ) && lang != SystemLanguage.Unknown
					? lang : SystemLanguage.English;
			}
		}

		public static void OpenURL( string url ) { Debug.Log( "Application.OpenURL: " + url ); }
	}
}

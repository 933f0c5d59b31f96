using System.Collections.Generic;
using System.Globalization;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using UnityEngine;
using Xunit;

// Strings by the system language through the data and localization globs, loaded as the boot loads them.
public class LocalizationTests {
	[Fact]
	public void StringsComeInTheSystemLanguageOrTheDefaultAndAMissingIdAnswersItsIdWithAWarning() {
		CultureInfo culture = CultureInfo.CurrentUICulture;
		var warnings = new List<string>();
		System.Action<string> onMessage = warnings.Add;
		ZDebug.eventPreDisplayMessage += onMessage;
		try {
			// English is in the language table; German is not and falls back to the default language.
			foreach ( string name in new[] { "en-US", "de-DE" } ) {
				CultureInfo.CurrentUICulture = new CultureInfo( name );
				EngineHost.Reset();
				Transform globs = new GameObject( "globs" ).transform;
				ZIGlob data = ZScriptGlob<ZDataManager>.CreateInstance( globs );
				ZIGlob localization = ZScriptGlob<ZGDfiLocalizationManager>.CreateInstance( globs );
				data.Load();
				localization.Load();
				data.PostLoad();
				localization.PostLoad();

				Assert.Equal( "Joining lobby...", ZLocUtility.String( "activity_view_message_join_lobby" ).text );
				Assert.Equal( "Trial: 02:05", ZLocUtility.StringFormat( "menu_main_ouya_trial_game_time_left_ms", 2, 5 ).text );
			}
			warnings.Clear();
			Assert.Equal( "no_such_string", ZLocUtility.String( "no_such_string" ).text );
			Assert.Contains( warnings, x => x.Contains( "no_such_string" ) );
		}
		finally {
			ZDebug.eventPreDisplayMessage -= onMessage;
			CultureInfo.CurrentUICulture = culture;
		}
	}
}

/*
 * Boots to the menu twice over one data folder: the first boot lands as a guest and saves seven
 * added coins only inside protected data, and the second boot reads them back with no exception
 * logged to the console.
 */
using System.IO;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The start, through the boot component the first scene holds.
public class StartTests {
	[Fact]
	public void FirstStartGoesInAsGuestSavesTheProfileEncryptedAndTheNextStartReadsIt() {
		using ( TestWorld world = new TestWorld() ) {
			TextWriter console = System.Console.Out;
			StringWriter log = new StringWriter();
			// Both boots' console output is captured here, so an exception logged during either
			// one fails the test.
			System.Console.SetOut( log );
			world.BootToMenu();
			Assert.True( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest );
			TalmeTro.ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
			Assert.NotNull( profile );
			int coins = profile.coinCount;
			profile.AddCoins( 7 );
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

			string coreFile = Path.Combine( world.dataPath, "Profile", "profile_core.json" );
			Assert.Contains( "protected_data", File.ReadAllText( coreFile ) );
			Assert.DoesNotContain( "coin_count", File.ReadAllText( coreFile ) );

			// The same world keeps its data folder, so this boot reads the saved profile.
			world.BootToMenu();
			System.Console.SetOut( console );
			Assert.Equal( coins + 7, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coinCount );
			Assert.DoesNotContain( "Exception", log.ToString() );
		}
	}
}

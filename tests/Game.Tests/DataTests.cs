/*
 * Two round trips: a ZSection built by paths is serialized, encrypted, decrypted and parsed back.
 * The app variables are saved under a temporary persistent data path, checked on disk and read
 * again by a freshly loaded manager.
 */
using System.IO;
using JalriNor.Data;
using JalriNor.Security;
using UnityEngine;
using Xunit;

// Sections and the app variables, saved encrypted under the data folder.
public class DataTests {
	[Fact]
	public void SectionWithNestedPathsAndArraysSurvivesEncryptionAndItsPadding() {
		ZSection section = new ZSection();
		section.SetupValue( 7, "wallet", "main", "coins" );
		section.SetupValue( "wolf", "wallet", "last" );
		// Each SetupNextArrayValue call appends under its path, so these two calls leave a
		// two-element array with "wolf" at index 1.
		section.SetupNextArrayValue( "bear", "owned", "characters" );
		section.SetupNextArrayValue( "wolf", "owned", "characters" );

		string plain = ZCryptUtility.DecryptStrBase64( ZCryptUtility.EncryptStrBase64( section.Serialize(), "device_SALT" ), "device_SALT" );
		ZSection back = ZSection.CreateFromJson( plain );
		Assert.Equal( 7, back.GetValue<int>( "wallet", "main", "coins" ) );
		Assert.Equal( "wolf", back.GetValue<string>( "wallet", "last" ) );
		Assert.Equal( 2, back.GetArrayLength( "owned", "characters" ) );
		Assert.Equal( "wolf", back.GetArrayValue<string>( 1, "owned", "characters" ) );
		Assert.False( back.HasKey( "wallet", "main", "gems" ) );
		// A top-level JSON array is not a section, so TryCreateFromJson gives null.
		Assert.Null( ZSection.TryCreateFromJson( "[1,2]" ) );
	}

	static ZGDfiAppVariablesManager LoadAppVariables() {
		// Resets the host before each load, so the second call builds a new manager that can only
		// get its values from the saved file.
		EngineHost.Reset();
		var glob = ZGDfiAppVariablesManager.CreateInstance( new GameObject( "globs" ).transform );
		glob.Load();
		glob.PostLoad();
		return (ZGDfiAppVariablesManager)glob;
	}

	[Fact]
	public void AppVariablesAreSavedEncryptedAndReadBackOnAFreshLoad() {
		string dir = Directory.CreateTempSubdirectory( "game_tests_" ).FullName;
		try {
			// Points the persistent data path at the temporary folder, so the file lands there and
			// the finally block can remove it.
			EngineHost.SetPersistentDataPath( dir );
			ZGDfiAppVariablesManager variables = LoadAppVariables();
			Assert.Equal( 0, variables.matchesCount );
			variables.matchesCount = 3;
			variables.SetCredentials( "ann@example.com", "secret" );

			string file = Path.Combine( dir, "Variables", "app_variables.json" );
			ZSection onDisk = ZSection.TryLoadFromFile( file );
			// On disk the file holds one top-level key and does not contain the email as plain
			// text; the values come back only through a load.
			Assert.Equal( 1, onDisk.keysCount );
			Assert.DoesNotContain( "ann@example.com", File.ReadAllText( file ) );

			variables = LoadAppVariables();
			Assert.Equal( 3, variables.matchesCount );
			variables.GetCredentials( out string email, out string password );
			Assert.Equal( "ann@example.com", email );
			Assert.Equal( "secret", password );
		}
		finally {
			Directory.Delete( dir, true );
		}
	}
}

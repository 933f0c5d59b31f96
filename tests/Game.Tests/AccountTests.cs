using System.Linq;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using PlayerIOClient;
using TalmeTro;
using TalmeTro.PlayerIo;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Accounts on the PlayerIO stand-in, through the login jobs under the login popups and the profile sync,
// and guest to account through the register job and its sign-up popup.
public class AccountTests {
	/// <summary>
	/// Begins the job, then steps frames until it reports fetched, failing the test if StepUntil
	/// returns false. It returns the same job so the caller can read isSuccessful or its answer in
	/// one expression.
	/// </summary>
	internal static T Fetched<T>( T job ) where T : ZIJob {
		job.Begin();
		Assert.True( TestWorld.StepUntil( () => job.isFetched ) );
		return job;
	}

	/// <summary>
	/// Returns the first stored object in the named table whose key matches, or the default when
	/// there is none. A missing row therefore shows up as null in the NotNull checks below.
	/// </summary>
	internal static DatabaseObject Row( string table, string key ) {
		return BigDB.hostObjects( table ).FirstOrDefault( o => o.Key == key );
	}

	// An account signed up as the sign-up popup does it: the template profile named after the e-mail.
	internal static void SignUp( string email, string password, string deviceId ) {
		ZSection profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( "default_profile_core" );
		profile.SetupValue<string>( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.ParseLoginEmail( email ), "name" );
		// The device id is stored with the account. This is why signing up from "other_device"
		// later makes this machine's device check report another device.
		Assert.True( Fetched( new ZJobLoginSignUp( email, password, profile, deviceId ) ).isSuccessful );
	}

	[Fact]
	public void SignUpSignInOneDevicePerAccountGuestToAccountSyncAndLogOut() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiLoginManager login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
			ZGDfiProfileManager profiles = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance;
			// The app's unique id stands for this machine in the device checks, as opposed to the
			// "other_device" used at sign-up.
			string thisDevice = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId;

			// A guest's sync saves locally and uploads nothing.
			Assert.True( Fetched( new ZGDfiMenuJobSynchronize( false ) ).isSuccessful );
			// A guest's sync writes nothing to BigDB, so the PlayerInfo table is still empty.
			Assert.Empty( BigDB.hostObjects( "PlayerInfo" ) );

			SignUp( "ann@mail.com", "secret", "other_device" );
			// The account row is keyed by the e-mail as "ann_mail.com", and its name is the part
			// before the @.
			Assert.Equal( "ann", Row( "PlayerInfo", "ann_mail.com" ).GetString( "name" ) );
			// A wrong password fails the sign-in even though the account exists.
			Assert.False( Fetched( new ZJobLoginSignIn( "ann@mail.com", "wrong", thisDevice ) ).isSuccessful );

			// The account was signed up from "other_device", so asking from this device reports
			// LoggedInOnOtherDevice, while the same check from "other_device" is Ok.
			ZJobLoginCheckDevice check = Fetched( new ZJobLoginCheckDevice( "ann_mail.com", thisDevice ) );
			Assert.Equal( ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice, check.ans.status );
			Assert.Equal( ZJobLoginCheckDevice.Status.Ok, Fetched( new ZJobLoginCheckDevice( "ann_mail.com", "other_device" ) ).ans.status );

			// The guest's progress goes to the account, as ZGDfiMenuJobRegister does after its sign-up popup.
			profiles.curProfile.AddCoins( 1234 );
			ZJobLoginSignIn signIn = Fetched( new ZJobLoginSignIn( "ann@mail.com", "secret", thisDevice ) );
			Assert.True( signIn.isSuccessful );
			Assert.Equal( "ann", signIn.ans.profileCore.GetValue<string>( "name" ) );
			// A successful sign-in records this device in the account's DeviceLoggined row,
			// replacing the device given at sign-up.
			Assert.Equal( thisDevice, Row( "DeviceLoggined", "ann_mail.com" ).GetString( "deviceId" ) );
			login.LogIn( ZGDfiLoginManager.State.LoggedIn, "ann@mail.com", "secret" );
			profiles.curProfile.name = login.ParseLoginEmail( "ann@mail.com" );
			// Now that the manager is logged in, the sync uploads, and lastSyncResult records that
			// it succeeded.
			Assert.True( Fetched( new ZGDfiMenuJobSynchronize( false ) ).isSuccessful );
			Assert.True( ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastSyncResult );
			// The uploaded profile is JSON under the key "simpleann_mail.com", and its coin_count
			// must equal the current coin count, including the 1234 added as a guest.
			Assert.Contains( "\"coin_count\":" + profiles.curProfile.coinCount, Row( "PlayerObjects", "simpleann_mail.com" ).GetString( "profile" ) );
			Assert.NotNull( Row( "ProfileAch", "ann_mail.com" ) );
			Assert.NotNull( Row( "ProfileLeague", "ann_mail.com" ) );

			// Logging out clears the logged-in state, asks for the login screen again and empties
			// the stored e-mail and password.
			login.LogOut();
			Assert.False( login.isLogIn );
			Assert.True( login.shouldShowLoginScreen );
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.GetCredentials( out string email, out string password );
			Assert.True( string.IsNullOrEmpty( email ) && string.IsNullOrEmpty( password ) );
		}
	}

	// Guest to account through the options' register job: its sign-up popup (the prefab as the engine asset holds
	// it) creates the account, then the job signs in and uploads the guest's progress.
	[Fact]
	public void RegisterSignsAGuestUpThroughItsPopupAndUploadsTheGuestsProgress() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			// The prefab is built by hand with the children the popup is driven through:
			// lbl_message, three inputs and three buttons, each button with its own spt_bg sprite.
			GameObject prefab = new GameObject( "alert_view_login_create" );
			prefab.AddComponent<ZGDfiUiGridCellController>();
			prefab.AddComponent<AudioSource>();
			ZGDfiAlertViewLoginCreate popup = prefab.AddComponent<ZGDfiAlertViewLoginCreate>();
			new GameObject( "spt_fading" ).AddComponent<UISlicedSprite>().transform.parent = prefab.transform;
			popup.message = new GameObject( "lbl_message" ).AddComponent<ZGDfiLabel>();
			popup.message.transform.parent = prefab.transform;
			// Each input object also carries a ZGDfiUiInputChanged next to its UIInput. The
			// popup's inputArray is in order e-mail, password, confirmation, matching the texts
			// typed below.
			popup.inputArray = new[] { "input_email", "input_password", "input_confirm" }.Select( name => {
				GameObject input = new GameObject( name );
				input.AddComponent<ZGDfiUiInputChanged>();
				input.transform.parent = prefab.transform;
				return input.AddComponent<UIInput>();
			} ).ToArray();
			foreach ( string name in new[] { "btn_back", "btn_next", "btn_close" } ) {
				GameObject btn = new GameObject( name );
				btn.AddComponent<ZGDfiPopupViewBtn>().target = new GameObject( "spt_bg" ).AddComponent<UISprite>();
				btn.AddComponent<ZGDfiPopupViewControl>().controlType = ZGDfiPopupViewControlType.Btn;
				btn.GetComponent<ZGDfiPopupViewBtn>().target.transform.parent = btn.transform;
				btn.transform.parent = prefab.transform;
			}
			// This registers the hand-built object as an asset named alert_view_login_create, the
			// same name the prefab object carries.
			EngineHost.AddAsset( "alert_view_login_create", prefab );

			ZGDfiProfileManager profiles = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance;
			profiles.curProfile.AddCoins( 1234 );
			// Coins are added before the job starts, so the final check proves the guest's
			// progress was uploaded.
			ZGDfiMenuJobRegister job = new ZGDfiMenuJobRegister();
			job.Begin();
			// One frame lets the job open its popup. The prefab's own component is also a live
			// object, so Single keeps only the popup that is shown and fails unless exactly one
			// is.
			TestWorld.Step( 1 );
			ZGDfiAlertViewLoginCreate shown = Object.FindObjectsOfType( typeof( ZGDfiAlertViewLoginCreate ) ).Cast<ZGDfiAlertViewLoginCreate>().Single( a => a.isShown );
			// Each input gets its text and then its submit callback, the way a player would fill
			// it in; the password and its confirmation match.
			foreach ( var (input, text) in shown.inputArray.Zip( new[] { "ann@mail.com", "secret", "secret" } ) ) {
				input.text = text;
				input.onSubmit( text );
			}
			GameObject next = shown.transform.Find( "btn_next" ).gameObject;
			// Press, release, then click, in that order, as a tap on the Next button sends them.
			next.SendMessage( "OnPress", true );
			next.SendMessage( "OnPress", false );
			next.SendMessage( "OnClick" );
			Assert.True( TestWorld.StepUntil( () => job.isFetched ) );
			Assert.True( job.isSuccessful );
			ZGDfiLoginManager login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
			// After the job the manager is logged in as a full account, not a guest, and the
			// profile has taken the name "ann" from the e-mail.
			Assert.True( login.isLogIn && !login.isGuest );
			Assert.Equal( "ann", profiles.curProfile.name );
			Assert.Contains( "\"coin_count\":" + profiles.curProfile.coinCount, Row( "PlayerObjects", "simpleann_mail.com" ).GetString( "profile" ) );
		}
	}

	// The PlayerIO jobs; and the app-version gate reading the App table.
	[Fact]
	public void PlayerIoJobsRegisterConnectSaveAndLoadAndTheAppVersionGate() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			Assert.True( Fetched( new ZPlayerIoJobRegisterUser( appId, "bob", "secret", "bob@mail.com" ) ).isSuccessful );
			ZPlayerIoJobConnect refused = Fetched( new ZPlayerIoJobConnect( appId, "bob", "wrong" ) );
			Assert.False( refused.isSuccessful );
			Assert.Null( refused.ans.client );
			Client client = Fetched( new ZPlayerIoJobConnect( appId, "bob@mail.com", "secret" ) ).ans.client;

			// No settings: the gate lets the app through.
			Assert.True( Fetched( new ZGDfiMenuJobCheckAppVersion() ).isSuccessful );

			// The App settings row is loaded or created and its default version set to "99.0.0",
			// after which the version gate refuses the app.
			DatabaseObject settings = Fetched( new ZPlayerIoJobDbLoadOrCreate( client, ZPlayerIoKey.tableApp, ZPlayerIoKey.objectAppSettings ) ).ans.dbObject;
			settings.Set( ZPlayerIoKey.fieldDefaultVersion, "99.0.0" );
			Assert.True( Fetched( new ZPlayerIoJobDbSaveObject( settings ) ).isSuccessful );
			ZPlayerIoJobDbLoad load = Fetched( new ZPlayerIoJobDbLoad( client, ZPlayerIoKey.tableApp, ZPlayerIoKey.objectAppSettings ) );
			Assert.Equal( "99.0.0", load.ans.dbObject.GetString( ZPlayerIoKey.fieldDefaultVersion ) );
			Assert.False( Fetched( new ZGDfiMenuJobCheckAppVersion() ).isSuccessful );

			// Setting the default version back to ZConst.versionMarketing lets the gate pass
			// again, so the gate's answer follows the stored value.
			settings.Set( ZPlayerIoKey.fieldDefaultVersion, ZConst.versionMarketing );
			Fetched( new ZPlayerIoJobDbSaveObject( settings ) );
			Assert.True( Fetched( new ZGDfiMenuJobCheckAppVersion() ).isSuccessful );
		}
	}
}

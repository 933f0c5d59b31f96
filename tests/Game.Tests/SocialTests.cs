using System.Linq;
using JalriNor.Skeleton;
using Xunit;

// Job 12: friends on the PlayerIO stand-in.
public class SocialTests {
	static void LogInAs( string email ) {
		ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = null;
		ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, email, "secret" );
	}

	[Fact]
	public void FindAPlayerInviteHimAndHisRequestCountShowsTheInvite() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			AccountTests.SignUp( "bob@mail.com", "secret", "b" );
			AccountTests.SignUp( "ann@mail.com", "secret", "a" );
			LogInAs( "ann@mail.com" );
			ZGDfiMenuJobPlayerFind find = AccountTests.Fetched( new ZGDfiMenuJobPlayerFind( "bob@mail.com" ) );
			Assert.Equal( "bob_mail.com", find.ans.dataPlayer.playerId );
			Assert.False( find.ans.dataPlayer.isFriend );
			Assert.True( AccountTests.Fetched( new ZGDfiMenuJoFriendInviteSendOrConfirm( "bob_mail.com" ) ).isSuccessful );

			LogInAs( "bob@mail.com" );
			int requests = -1;
			ZGDfiEventDispatcher.sharedInstance.eventFriendRequestCountChange += count => requests = count;
			ZScriptEgoist<ZGDfiFriendRequestManager>.sharedInstance.ForceStartGetRequestCount();
			Assert.True( TestWorld.StepUntil( () => requests == 1 ) );
		}
	}

	[Fact]
	public void FacebookLoginAnswersNotSignedInUntilAUserIsSignedInOnTheDevice() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			Assert.False( AccountTests.Fetched( new TalmeTro.Facebook.ZFacebookJobLogin() ).isSuccessful );
			FacebookSNS.Instance().hostSignIn( "42", "Ann" );
			Assert.True( AccountTests.Fetched( new TalmeTro.Facebook.ZFacebookJobLogin() ).isSuccessful );
		}
	}
}

using System.Linq;
using System.Threading.Tasks;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;
using Xunit;

// Friends on the PlayerIO stand-in.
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

	// Accepting behind its loading overlay: the two are friends, the accepter sees the friend's published status, the
	// friends board holds only the two where the global one holds everyone; a rejected request just goes.
	[Fact]
	public void AnAcceptedRequestMakesFriendsWithStatusOnTheFriendsBoardAndARejectedOneGoes() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			// A guest has no client to register: the answer fails behind an error alert, and the loading overlay goes.
			ZGDfiMenuJobRequestAcceptOrReject guest = new ZGDfiMenuJobRequestAcceptOrReject( "ann_mail.com", ZGDfiMenuJobRequestAcceptOrReject.Status.Accepted );
			guest.Begin();
			EconomyTests.Answer( 0 );
			Assert.True( TestWorld.StepUntil( () => guest.isFetched ) );
			Assert.False( guest.isSuccessful );
			Assert.Empty( UnityEngine.Object.FindObjectsOfType( typeof( ZGDfiActivityView ) ) );
			AccountTests.SignUp( "bob@mail.com", "secret", "b" );
			AccountTests.SignUp( "ann@mail.com", "secret", "a" );
			AccountTests.SignUp( "cid@mail.com", "secret", "c" );
			ZScriptEgoist<ZGDfiPlayerStatusManager>.sharedInstance.PushPlayerStatus( world, TalmeTro.ZPlayerStatus.Menu );
			foreach ( string sender in new[] { "ann@mail.com", "cid@mail.com" } ) {
				LogInAs( sender );
				Assert.True( AccountTests.Fetched( new ZGDfiMenuJoFriendInviteSendOrConfirm( "bob_mail.com" ) ).isSuccessful );
				Assert.True( TestWorld.StepUntil( () => AccountTests.Row( "PlayerStatus", ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId ) != null ) );
			}

			LogInAs( "bob@mail.com" );
			Assert.True( AccountTests.Fetched( new ZGDfiMenuJobRequestAcceptOrReject( "ann_mail.com", ZGDfiMenuJobRequestAcceptOrReject.Status.Accepted ) ).isSuccessful );
			Assert.True( AccountTests.Fetched( new ZGDfiMenuJobRequestAcceptOrReject( "cid_mail.com", ZGDfiMenuJobRequestAcceptOrReject.Status.Rejected ) ).isSuccessful );
			Assert.Empty( PlayerIOClient.BigDB.hostObjects( "FriendInvite" ) );
			ZGDfiMenuJobGetFriends.DataFriend friend = AccountTests.Fetched( new ZGDfiMenuJobGetFriends() ).ans.dataFriends.Single();
			Assert.Equal( ( "ann_mail.com", "ann", TalmeTro.ZPlayerStatus.Menu ), ( friend.friendId, friend.friendName, friend.status ) );
			Assert.Equal( new[] { "ann_mail.com", "bob_mail.com" }, AccountTests.Fetched( new ZGDfiMenuJobLeadersFriend() ).ans.dataLeaders.Select( l => l.playerId ).OrderBy( id => id ) );
			Assert.Equal( 3, AccountTests.Fetched( new ZGDfiMenuJobGetLeadersGlobal() ).ans.dataLeaders.Count );

			// With more players than the top list holds, all rated alike as they start, the one left out is placed right
			// after the list (the estimate runs on a worker so that a hang fails the test).
			PlayerIOClient.Client client = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient;
			Task<int> lastPlace = Task.Run( () => new[] { "ann_mail.com", "bob_mail.com", "cid_mail.com" }.Max( id =>
				AccountTests.Fetched( new ZJobLeaderBoardRequestTopPlayers( client, 2, id ) ).ans.info.Max( info => info.place ) ) );
			Assert.True( lastPlace.Wait( 10000 ) );
			Assert.Equal( 3, lastPlace.Result );
		}
	}

	// The options menu's login: it fails with no Facebook user on the device, else logs the game in; a share then posts
	// one of the share messages.
	[Fact]
	public void FacebookLoginFromTheMenuNeedsADeviceUserThenAShareIsPosted() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			ZGDfiFacebookManager facebook = ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance;
			Assert.False( AccountTests.Fetched( new ZGDfiMenuJobFbLogin() ).isSuccessful );
			FacebookSNS.Instance().hostSignIn( "42", "Ann" );
			Assert.True( AccountTests.Fetched( new ZGDfiMenuJobFbLogin() ).isSuccessful );
			Assert.True( facebook.isConnected && facebook.currentUser.name == "Ann" && facebook.UserAccessToken != null );
			// A profile picture is answered with its download, which the stand-in player cannot make.
			Assert.False( AccountTests.Fetched( new TalmeTro.Facebook.ZFacebookJobGetUserProfilePicture( "42" ) ).isSuccessful );
			Assert.True( AccountTests.Fetched( new ZGDfiMenuJobFacebookShare() ).ans.isSuccessful );
			Assert.Contains( FacebookSNS.Instance().hostPostedMessage, Enumerable.Range( 0, 10 ).Select( i => TalmeTro.ZLocUtility.GetString( "facebook_message_share_" + i ) ) );
		}
	}
}

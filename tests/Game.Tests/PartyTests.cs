using System.Linq;
using JalriNor.Global;
using JalriNor.Skeleton;
using PlayerIOClient;
using TalmeTro.PartyInvite;
using Xunit;

// Job 9: party invites as BigDB objects of the PlayerIO stand-in, sent by the creator's job and polled by the invite service.
public class PartyTests {
	[Fact]
	public void AnInviteSentToAPlayerIsPolledOnceByTheInviteServiceOfThatPlayer() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			bool isRegistered = false;
			PlayerIO.QuickConnect.SimpleRegister( ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId, "bob", "secret", "Bob@x.com",
				null, null, null, null, client => isRegistered = true, null );
			Assert.True( TestWorld.StepUntil( () => isRegistered ) );
			ZGDfiLoginManager login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
			login.LogIn( ZGDfiLoginManager.State.LoggedIn, "Bob@x.com", "secret" );

			ZPartyInvite invite = new ZPartyInvite { creatorName = "alice", joinerId = login.playerId, roomName = "party_room",
				serverAddress = "127.0.0.1:5056", sendTime = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc };
			ZPartyInviteJobSend send = new ZPartyInviteJobSend( invite );
			send.Begin();
			Assert.True( TestWorld.StepUntil( () => send.isFetched ) );
			Assert.True( send.ans.isSuccessful );
			Assert.Single( BigDB.hostObjects( "MatchInvite" ) );

			ZGDfiHiServicePartyInvite service = ZScriptEgoist<ZGDfiHiServicePartyInvite>.sharedInstance;
			int received = 0;
			service.eventInviteRecieved += () => received++;
			service.PushAutocheck( true, this );
			// Two polls (5 s apart): the invite comes once and leaves the table.
			TestWorld.Step( 200 );
			Assert.Equal( 1, received );
			ZPartyInvite polled = service.invites.Single();
			Assert.Equal( "alice", polled.creatorName );
			Assert.Equal( "party_room", polled.roomName );
			Assert.Equal( invite.sendTime, polled.sendTime );
			Assert.Empty( BigDB.hostObjects( "MatchInvite" ) );
			service.PopAutocheck( this );
		}
	}
}

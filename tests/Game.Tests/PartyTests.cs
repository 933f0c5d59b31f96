using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using JalriNor.Photon;
using JalriNor.Global;
using JalriNor.Skeleton;
using PlayerIOClient;
using SyviLia.Photon;
using TalmeTro.PartyInvite;
using UnityEngine;
using Xunit;
using Hashtable = System.Collections.Hashtable;
using Object = UnityEngine.Object;

// Party invites as BigDB objects of the PlayerIO stand-in, sent by the creator's job and polled by the invite service.
public class PartyTests {
	[Fact]
	public void AnInviteSentToAPlayerIsPolledOnceByTheInviteServiceOfThatPlayer() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			bool isRegistered = false;
			// The player is registered through QuickConnect first, and only then logged in with
			// the same email and password.
			PlayerIO.QuickConnect.SimpleRegister( ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId, "bob", "secret", "Bob@x.com",
				null, null, null, null, client => isRegistered = true, null );
			Assert.True( TestWorld.StepUntil( () => isRegistered ) );
			ZGDfiLoginManager login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
			login.LogIn( ZGDfiLoginManager.State.LoggedIn, "Bob@x.com", "secret" );

			// joinerId is the logged-in player's id, so the invite service polling for that player
			// finds it.
			ZPartyInvite invite = new ZPartyInvite { creatorName = "alice", joinerId = login.playerId, roomName = "party_room",
				serverAddress = "127.0.0.1:5056", sendTime = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc };
			ZPartyInviteJobSend send = new ZPartyInviteJobSend( invite );
			send.Begin();
			Assert.True( TestWorld.StepUntil( () => send.isFetched ) );
			Assert.True( send.ans.isSuccessful );
			// A successful send leaves exactly one object in the host's MatchInvite table.
			Assert.Single( BigDB.hostObjects( "MatchInvite" ) );

			ZGDfiHiServicePartyInvite service = ZScriptEgoist<ZGDfiHiServicePartyInvite>.sharedInstance;
			int received = 0;
			service.eventInviteRecieved += () => received++;
			// The test object is the owner of this push, and PopAutocheck later takes the same
			// object.
			service.PushAutocheck( true, this );
			// Two polls (5 s apart): the invite comes once and leaves the table.
			TestWorld.Step( 200 );
			Assert.Equal( 1, received );
			// The polled invite keeps the creator name, room and send time it was sent with.
			ZPartyInvite polled = service.invites.Single();
			Assert.Equal( "alice", polled.creatorName );
			Assert.Equal( "party_room", polled.roomName );
			Assert.Equal( invite.sendTime, polled.sendTime );
			Assert.Empty( BigDB.hostObjects( "MatchInvite" ) );
			service.PopAutocheck( this );
			TestWorld.Step( 200 );

			// Two owners' pushes run one poll, and pops while its check is under way keep what it took from the table.
			send = new ZPartyInviteJobSend( invite );
			send.Begin();
			Assert.True( TestWorld.StepUntil( () => send.isFetched ) );
			// Pushes by this and by world, one frame, then pops in reverse order; the one poll
			// already started still delivers the second invite and removes it from the table.
			service.PushAutocheck( true, this );
			service.PushAutocheck( true, world );
			TestWorld.Step( 1 );
			service.PopAutocheck( world );
			service.PopAutocheck( this );
			TestWorld.Step( 200 );
			Assert.Equal( 2, received );
			// invitesCount is 2: the service still holds the first invite beside the second.
			Assert.Equal( 2, service.invitesCount );
			Assert.Empty( BigDB.hostObjects( "MatchInvite" ) );
		}
	}

	// Accepting an invite: the joiner takes the creator's room on the game server, asks for its slot, and the match
	// master of the joined party starts with the party data the creator answers. The creator is a plain peer.
	class RawCreator : IPhotonPeerListener {
		public readonly PhotonPeer peer;
		public RawCreator() { peer = new PhotonPeer( this, ConnectionProtocol.Udp ); }
		public void DebugReturn( DebugLevel level, string message ) {}
		/// <summary>
		/// Answers only the slot accept event. It raises the initial params event with one slot,
		/// slot 0 named alice, and slot index 1 for the joiner.
		/// </summary>
		public void OnEvent( EventData eventData ) {
			if ( eventData.Code == ZPhotonExEventCode.SlotInvieteAccept ) {
				Hashtable slots = new Hashtable { { 0, new Hashtable { { ZGDfiMatchMasterModuleParty.SlotParamKey.playerName, "alice" } } } };
				Hashtable data = ZPhotonUtility.CreateData( ZPhotonExEventParameterCode.SlotInviteAcceptInitialParamsData, slots,
					ZPhotonExEventParameterCode.SlotInviteAcceptInitialParamsSlotIndex, 1 );
				peer.OpCustom( PhotonStandInServer.Op.RaiseEvent, new Dictionary<byte, object> { { PhotonStandInServer.Param.Data, data },
					{ PhotonStandInServer.Param.Code, ZPhotonExEventCode.SlotInvieteAcceptInitialParams } }, true );
			}
		}
		public void OnOperationResponse( OperationResponse operationResponse ) {}
		public void OnStatusChanged( StatusCode statusCode ) {}
	}

	[Fact]
	public void AnAcceptedInviteJoinsTheCreatorsRoomAndStartsTheJoinedPartysMatchMasterWithTheCreatorsSlots() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiMenuController menu = MatchTests.CreateMenuScene( ZGDfiMenuScreenType.SetupFfaOnline );
			MenuTests.SupplyAssets();
			RawCreator creator = new RawCreator();
			// The creator connects, creates party_room on the game server and is serviced, so the
			// room exists before the join begins.
			creator.peer.Connect( PhotonStandInServer.GameServerAddress, "app" );
			creator.peer.Service();
			creator.peer.OpCustom( PhotonStandInServer.Op.CreateGame, new Dictionary<byte, object> { { PhotonStandInServer.Param.RoomName, "party_room" } }, true );
			creator.peer.Service();

			ZPartyInvite invite = new ZPartyInvite { creatorName = "alice", roomName = "party_room", serverAddress = PhotonStandInServer.GameServerAddress,
				sendTime = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc };
			ZGDfiMenuJobMatchJoin join = new ZGDfiMenuJobMatchJoin( invite, menu );
			join.Begin();
			// Two frames run before the job's button tagged 1 is looked up; Single throws if there
			// is no such button or more than one.
			TestWorld.Step( 2 );
			GameObject ok = Object.FindObjectsOfType( typeof( ZGDfiPopupViewBtn ) ).Cast<ZGDfiPopupViewBtn>().Single( x => x.buttonTag.ToString() == "1" ).gameObject;
			ok.SendMessage( "OnPress", true, SendMessageOptions.DontRequireReceiver );
			ok.SendMessage( "OnPress", false, SendMessageOptions.DontRequireReceiver );
			ok.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
			// The creator's peer is serviced each frame, so it receives the slot accept and sends
			// its answer back.
			Assert.True( TestWorld.StepUntil( () => { creator.peer.Service(); return join.isFetched; } ) );

			Assert.True( join.ans.isSuccessful );
			// Slot index 1 comes from the creator's answer; client number 2 makes the joiner the
			// room's second member.
			Assert.Equal( 1, join.ans.localSlotIndex );
			Assert.Equal( 2, join.ans.localClientNr );
			ZGDfiMatchMasterModulePartyJoiner joiner = ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModulePartyJoiner>();
			Assert.True( joiner.isActivated );
			Assert.Equal( "party_room", joiner.roomName );
			Assert.Equal( "alice", joiner.GetSlotPlayerName( 0 ) );
			Assert.True( menu.IsScreenShown( ZGDfiMenuScreenType.SetupFfaOnline ) );
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using JalriNor.Photon;
using JalriNor.Skeleton;
using SyviLia.Photon;
using NorroRel;
using TalmeTro;
using TalmeTro.PlayerIo;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Hashtable = System.Collections.Hashtable;

// The online match through the Photon jobs on the JalriNorPhotonManager glob and the in-process server.
public class OnlineTests {
	// A second client beside the program's one: a plain peer of the Photon client.
	class RawClient : IPhotonPeerListener {
		public readonly PhotonPeer peer;
		public readonly List<EventData> events = new List<EventData>();
		public RawClient() { peer = new PhotonPeer( this, ConnectionProtocol.Udp ); }
		public void DebugReturn( DebugLevel level, string message ) {}
		public void OnEvent( EventData eventData ) { events.Add( eventData ); }
		public void OnOperationResponse( OperationResponse operationResponse ) {}
		public void OnStatusChanged( StatusCode statusCode ) {}
	}

	static JalriNorPhotonManager photonManager { get { return ZScriptEgoist<JalriNorPhotonManager>.sharedInstance; } }

	static void Run( JalriNor.ZIJob job, int maxFrames = 300 ) {
		job.Begin();
		Assert.True( TestWorld.StepUntil( () => job.isFetched, maxFrames ) );
	}

	[Fact]
	public void OneClientCreatesARoomASecondJoinsItAndAnEventRaisedByTheSecondReachesTheFirst() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZPhotonJobConnect connect = new ZPhotonJobConnect( photonManager.photonConfig.masterServer, ZPhotonServerType.Master );
			Run( connect );
			Assert.True( connect.isSuccessful );
			Assert.Equal( ZPhotonState.MasterServer, photonManager.photonState );

			ZPhotonJobRoomCreate create = new ZPhotonJobRoomCreate( "room", 4, true, true, null, new Hashtable() );
			Run( create );
			Assert.True( create.isSuccessful );
			Assert.Equal( 1, create.ans.localClientNr );

			// The first client's peer is kept aside: a server reset gives the manager a new peer for the second.
			PhotonPeer firstPeer = photonManager.photonPeer;
			photonManager.ServerResetup( ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer );
			ZPhotonJobRoomJoin join = new ZPhotonJobRoomJoin( "room", null );
			Run( join );
			Assert.True( join.isSuccessful );
			Assert.Equal( new[] { 1, 2 }, join.ans.roomClientNrs );
			Assert.Equal( 2, join.ans.localClientNr );

			Run( new ZPhotonJobEventRaise( 64, ZPhotonUtility.CreateData( 7, "hello" ), true ) );
			// The first peer's events reach the manager as its listener when that peer is serviced.
			ZPhotonJobEventWait wait = new ZPhotonJobEventWait( 64, 5f, 2 );
			wait.Begin();
			Assert.True( TestWorld.StepUntil( () => { firstPeer.Service(); return wait.isFetched; } ) );
			Assert.True( wait.isSuccessful );
			Assert.Equal( "hello", wait.ans.data[(byte)7] );
		}
	}

	// In the lobby the room list follows the server's updates: a room that empties drops out, the others stay. Leaving
	// the lobby goes back to the master server.
	[Fact]
	public void TheLobbysRoomListDropsARoomThatEmptiesAndKeepsTheOthers() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			Run( new ZPhotonJobConnect( photonManager.photonConfig.masterServer, ZPhotonServerType.Master ) );
			Run( new ZPhotonJobLobbyJoin() );
			var clients = new Dictionary<string, RawClient> { { "first", new RawClient() }, { "second", new RawClient() } };
			foreach ( var pair in clients ) {
				pair.Value.peer.Connect( PhotonStandInServer.GameServerAddress, "app" );
				pair.Value.peer.Service();
				pair.Value.peer.OpCustom( PhotonStandInServer.Op.CreateGame, new Dictionary<byte, object> { { PhotonStandInServer.Param.RoomName, pair.Key } }, true );
			}
			Assert.True( TestWorld.StepUntil( () => photonManager.roomList.Count() == 2 ) );

			clients["first"].peer.OpCustom( PhotonStandInServer.Op.Leave, new Dictionary<byte, object>(), true );
			Assert.True( TestWorld.StepUntil( () => photonManager.roomList.Count() == 1 ) );
			Assert.Equal( "second", photonManager.roomList.Single().roomName );

			Run( new ZPhotonJobLobbyLeave() );
			Assert.Equal( ZPhotonState.MasterServer, photonManager.photonState );
		}
	}

	[Fact]
	public void RandomMatchMakeCreatesARoomWhenNoneIsOpenAndMatchesTheClientThatJoinsIt() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			// Alone, the random match-make ends with no free players and leaves the room it created.
			ZPhotonExJobMatchMakeRandom alone = new ZPhotonExJobMatchMakeRandom( null, NorroRel.ZGpModeType.Ffa, 0 );
			Run( alone, 2400 );
			Assert.Equal( ZPhotonAnsCode.NoFreePlayers, alone.ans.code );
			Assert.Empty( PhotonStandInServer.RoomNames );

			ZPhotonExJobMatchMakeRandom matchMake = new ZPhotonExJobMatchMakeRandom( null, NorroRel.ZGpModeType.Ffa, 0 );
			matchMake.Begin();
			Assert.True( TestWorld.StepUntil( () => PhotonStandInServer.RoomNames.Length == 1 ) );
			RawClient other = new RawClient();
			other.peer.Connect( PhotonStandInServer.GameServerAddress, "app" );
			other.peer.Service();
			other.peer.OpCustom( PhotonStandInServer.Op.JoinGame, new Dictionary<byte, object> { { PhotonStandInServer.Param.RoomName, PhotonStandInServer.RoomNames[0] } }, true );
			Assert.True( TestWorld.StepUntil( () => { other.peer.Service(); return matchMake.isFetched; }, 900 ) );
			other.peer.Service();

			Assert.Equal( ZPhotonAnsCode.Ok, matchMake.ans.code );
			Assert.Equal( 1, matchMake.ans.localClientNr );
			Assert.Equal( new[] { 1, 2 }, matchMake.ans.roomClientNrs.OrderBy( x => x ) );
			Assert.Contains( other.events, e => e.Code == ZPhotonExEventCode.MatchCreateJoined );
			Assert.Contains( other.events, e => e.Code == ZPhotonExEventCode.MatchCreateSuccess );
		}
	}

	// The online match through the match master: the quick online FFA makes a random match on the Photon server, and with
	// nobody to meet falls back to a pseudo-network match against bots once the player says yes.
	[Fact]
	public void QuickOnlineFfaMatchMakesOnTheServerAndAloneGoesOnToAPseudoNetworkMatchAgainstBots() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MatchTests.CreateMenuScene();
			GameObject context = GameObject.Find( "!context" );
			context.AddComponent<ZGDfiMenuDataStorageBoost>();
			context.AddComponent<ZGDfiMenuJobPurchaseFactory>();
			MenuTests.SupplyAssets();
			// The app settings: no match forced against bots.
			ZPlayerIoJobGuestConnect guest = new ZPlayerIoJobGuestConnect( ZConst.playerIoGuestConnectionSecret );
			Run( guest );
			bool isSaved = false;
			guest.ans.client.BigDB.LoadOrCreate( "App", "settings", x => x.Set( "matchForcePseudoNetworkFactor", 0f ).Save( () => isSaved = true, null ), null );
			Assert.True( TestWorld.StepUntil( () => isSaved ) );

			ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
			int energy = profile.energyCount;
			ZGDfiMatchMaster master = ZGDfiMatchMaster.Create( ZGDfiMatchMaster.MatchType.FfaOnlineQuick );
			master.Begin();
			Assert.True( TestWorld.StepUntil( () => PhotonStandInServer.RoomNames.Length == 1 ) );
			Assert.IsType<ZGDfiMatchMasterStageMatchMake>( master.curStage );
			ZGpConfig gpConfig = master.GetOrCreateGpConfig();
			Assert.Equal( ZMediumType.Network, gpConfig.mediumType );

			ZGDfiPopupViewBtn yes = null;
			Assert.True( TestWorld.StepUntil( () => ( yes = Object.FindObjectsOfType( typeof( ZGDfiPopupViewBtn ) ).Cast<ZGDfiPopupViewBtn>().FirstOrDefault( x => x.buttonTag.ToString() == "1" ) ) != null, 2400 ) );
			Assert.Empty( PhotonStandInServer.RoomNames );
			// The alert's buttons take clicks from the next frame.
			TestWorld.Step( 1 );
			yes.SendMessage( "OnPress", true, SendMessageOptions.DontRequireReceiver );
			yes.SendMessage( "OnPress", false, SendMessageOptions.DontRequireReceiver );
			yes.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
			Assert.True( TestWorld.StepUntil( () => Application.loadedLevelName == ZGDfiSceneManager.sceneGameplay ) );
			Assert.Equal( ZMediumType.PseudoNetwork, gpConfig.mediumType );
			Assert.InRange( ( (ZGpConfig.PseudonetworkDefs)gpConfig.mediumDef ).aiBotsCount, 2, 3 );
			Assert.Equal( energy - 1, profile.energyCount );
		}
	}
}

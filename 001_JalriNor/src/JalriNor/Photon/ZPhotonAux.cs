/*
 * Extension and lookup helpers around the Photon enums, plus byte constants for the wire protocol.
 * ZPhotonStateExt maps four connected states to a Master or Game server type through a dictionary
 * that its static constructor builds once. ZPhotonAnsCodeExt sorts answer codes into inner and
 * external reasons. The region helper maps each region to a cloud host:port string and back
 * through a ZBiDictionary. The remaining classes hold event codes, operation codes, room property
 * keys and a property-type bit mask.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using JalriNor.Collections;

namespace JalriNor.Photon {
public static class ZPhotonStateExt {
	private static Dictionary<ZPhotonState, ZPhotonServerType> _photonStateToServerType;
	
	/// <summary>
	/// Only these four states count as connected: any state missing from the map, Disconnected
	/// included, makes IsConnected false.
	/// </summary>
	static ZPhotonStateExt() {
		Dictionary<ZPhotonState, ZPhotonServerType> stateToServerType = new Dictionary<ZPhotonState, ZPhotonServerType>();
		stateToServerType.Add(ZPhotonState.MasterServer,      ZPhotonServerType.Master);
		stateToServerType.Add(ZPhotonState.MasterServerLobby, ZPhotonServerType.Master);
		stateToServerType.Add(ZPhotonState.GameServer,        ZPhotonServerType.Game);
		stateToServerType.Add(ZPhotonState.GameServerRoom,    ZPhotonServerType.Game);
		_photonStateToServerType = stateToServerType;
	}
	
	public static bool IsConnected(this ZPhotonState photonState) {
		bool isConnected = _photonStateToServerType.ContainsKey(photonState);
		return isConnected;
	}
	
	/// <summary>
	/// This compares only against Disconnected, so a state that is in neither group returns false
	/// from both IsConnected and IsDisconnected.
	/// </summary>
	public static bool IsDisconnected(this ZPhotonState photonState) {
		bool isDisconnected = photonState == ZPhotonState.Disconnected;
		return isDisconnected;
	}
	
	/// <summary>
	/// The Dictionary indexer throws KeyNotFoundException for a state that is not in the map, so
	/// check IsConnected before calling this.
	/// </summary>
	public static ZPhotonServerType ToServerType(this ZPhotonState photonState) {
		ZPhotonServerType serverType = _photonStateToServerType[photonState];
		return serverType;
	}
}

public static class ZPhotonAnsCodeExt {
	public static bool IsFailed(this ZPhotonAnsCode ansCode) {
		bool isFailed = ansCode == ZPhotonAnsCode.OperationFailed;
		return isFailed;
	}
	
	/// <summary>
	/// Only Ok, None, OperationFailed and NoFreePlayers count as inner reasons. Every other code
	/// counts as external.
	/// </summary>
	public static bool IsInnerReason(this ZPhotonAnsCode ansCode) {
		bool isInnerReason = (ansCode == ZPhotonAnsCode.Ok)
						  || (ansCode == ZPhotonAnsCode.None)
						  || (ansCode == ZPhotonAnsCode.OperationFailed)
						  || (ansCode == ZPhotonAnsCode.NoFreePlayers);
		return isInnerReason;
	}
	
	/// <summary>
	/// This is the plain negation of IsInnerReason: every code outside the four inner ones returns
	/// true.
	/// </summary>
	public static bool IsExternalReason(this ZPhotonAnsCode ansCode) {
		bool isExternalReason = !IsInnerReason(ansCode);
		return isExternalReason;
	}
}

public static class ZPhotoneServerRegionAux {
	/// <summary>
	/// Each region is paired with one host:port string. The left side is looked up by region and
	/// the right side by URL.
	/// </summary>
	private static ZBiDictionary<ZPhotonServerRegion, string> _regionToUrl = new ZBiDictionary<ZPhotonServerRegion, string>() {
		{ZPhotonServerRegion.Us,     "app-us.exitgamescloud.com:5055"},
		{ZPhotonServerRegion.EuWest, "app-eu.exitgamescloud.com:5055"},
		{ZPhotonServerRegion.EuEast, "app-eu-east.exitgamescloud.com:5055"},
		{ZPhotonServerRegion.Asia,   "app-asia.exitgamescloud.com:5055"},
		{ZPhotonServerRegion.Japan,  "app-jp.exitgamescloud.com:5055"}
	};
	
	public static string ToUrl(ZPhotonServerRegion region) {
		string url = _regionToUrl[region];
		return url;
	}
	
	public static ZPhotonServerRegion FromUrl(string url) {
		// The string-keyed indexer does the reverse lookup; IsValidUrl tests the same right-hand
		// side first.
		ZPhotonServerRegion region = _regionToUrl[url];
		return region;
	}
	
	public static bool IsValidUrl(string url) {
		bool isValidUrl = _regionToUrl.ContainsRight(url);
		return isValidUrl;
	}
}

public class ZPhotonEventCode {
	public const byte RoomList           = 230;
	public const byte RoomListUpdate     = 229;
	public const byte QueueState         = 228;
	public const byte Match              = 227;
	public const byte AppStats           = 226;
	public const byte AzureNodeInfo      = 210;
	public const byte Join               = 255;
	public const byte Leave              = 254;
	public const byte PropertiesChanged  = 253;
}

public class ZPhotonOpCode {
	public const byte Authenticate         = 230;
	public const byte LobbyJoin            = 229;
	public const byte LobbyLeave           = 228;
	public const byte RoomCreate           = 227;
	public const byte RoomJoin             = 226;
	public const byte RoomJoinRandom       = 225;
	public const byte RoomLeave            = 254;
	public const byte EventRaise           = 253;
	public const byte SetProperties        = 252;
	public const byte GetProperties        = 251;
	public const byte ChangeGroups         = 248;
	public const byte FindFriends          = 222;
}

public class ZPhotonRoomKey {
	public const byte MaxPlayerCount      = 255;
	public const byte CurPlayerCount      = 252;
	public const byte IsVisible           = 254;
	public const byte IsOpen              = 253;
	public const byte IsRemoved           = 251;
	public const byte PropsListedInLobby  = 250;
	public const byte CleanupCacheOnLeave = 249;
}

public class ZPhotonPropertyType {
	public const byte None           = 0x0;
	public const byte Room           = 0x1;
	public const byte Client         = 0x2;
	/// <summary>
	/// These are bit flags: Room is 1 and Client is 2, so RoomAndClient is 3.
	/// </summary>
	public const byte RoomAndClient = (Room | Client);
}
}

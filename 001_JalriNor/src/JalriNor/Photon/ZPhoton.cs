/*
 * Plain data carriers for the Photon layer: a connection config, read-only friend and room
 * snapshots, and a base answer type that counts as successful only for code Ok. The room snapshot
 * reads its player counts and flags out of the raw property hashtable through
 * ZPhotonUtility.TryGetDataField. Each read is keyed by a ZPhotonRoomKey byte and passes a
 * fallback value of the field's type.
 */
namespace JalriNor.Photon {
public class ZPhotonConfig {
	public string masterServer;
	public string appId;
	public string appVersion;
	public string userId;
	public ZPhotonConfig(string masterServer, string appId, string appVersion, string userId) {
		this.masterServer = masterServer;
		this.appId = appId;
		this.appVersion = appVersion;
		this.userId = userId;
	}
}

public struct ZPhotonFriendInfo {
	private string _friendName;
	public string friendName {get {return _friendName;}}
	
	private bool _isOnline;
	public bool isOnline {get {return _isOnline;}}
	
	private string _roomName;
	/// <summary>
	/// A friend counts as in a room only while online and with a non-null room name.
	/// </summary>
	public bool isInRoom {get {bool isInRoom = _isOnline && _roomName != null; return isInRoom;}}
	public string roomName {get {return _roomName;}}
	
	
	public ZPhotonFriendInfo(string friendName, bool isOnline, string roomName) {
		_friendName = friendName;
		_isOnline = isOnline;
		// Null and empty room names are both stored as null, so an empty name never makes isInRoom
		// true.
		if ((roomName != null) && (roomName != string.Empty)) {
			_roomName = roomName;
		}
		else {
			_roomName = null;
		}
	}
}

public struct ZPhotonRoomInfo {
	private readonly string _roomName;
	public string roomName {get {return _roomName;}}
	
	private readonly System.Collections.Hashtable _data;
	public System.Collections.Hashtable data {get {return _data;}}
	
	private readonly int _curPlayerCount;
	public int curPlayerCount {get {return _curPlayerCount;}}
	
	private readonly int? _maxPlayerCount;
	public int? maxPlayerCount {get {return _maxPlayerCount;}}
	
	private readonly bool _isOpen;
	public bool isOpen {get {return _isOpen;}}
	
	private readonly bool _isVisible;
	public bool isVisible {get {return _isVisible;}}
	
	
	public ZPhotonRoomInfo(string roomName, System.Collections.Hashtable data) {
		_roomName = roomName;
		_data = data;
		
		// Each read passes the value in the third argument as its default: 0 current players, null
		// max, closed and visible. The max count stays nullable, so an absent limit is not mixed
		// up with zero.
		_curPlayerCount = ZPhotonUtility.TryGetDataField(data, ZPhotonRoomKey.CurPlayerCount, (byte)0);
		byte? maxPlayerCountNullable = ZPhotonUtility.TryGetDataField(data, ZPhotonRoomKey.MaxPlayerCount, (byte?)null);
		_maxPlayerCount = maxPlayerCountNullable;
		_isOpen = ZPhotonUtility.TryGetDataField(data, ZPhotonRoomKey.IsOpen, false);
		_isVisible = ZPhotonUtility.TryGetDataField(data, ZPhotonRoomKey.IsVisible, true);
	}
}

public class ZPhotonAns : ZAns {
	private ZPhotonAnsCode _code;
	
	public ZPhotonAns(ZPhotonAnsCode code) {
		_code = code;
	}
	
	public override bool isSuccessful {
		get {return code == ZPhotonAnsCode.Ok;}
	}
	
	public ZPhotonAnsCode code {get {return _code;}}
	
	/// <summary>
	/// The cast to TValue throws InvalidOperationException when the nullable has no value.
	/// </summary>
	protected TValue Extract<TValue>(TValue? nullableValue) where TValue:struct {
		return (TValue)nullableValue;
	}
}
}

namespace JalriNor.Photon {
/// <summary>
/// Return codes of a refused room join.
/// </summary>
public enum PhotonError : short {
	JoinRoomFail = 32758,
	RoomClosed   = 32764,
	RoomFull     = 32765
}
}

namespace JalriNor.Photon {
/// <summary>
/// Parameter keys of operations and events. ZPhotonUtility names keys by these fields when it
/// prints parameters, so they stay plain byte constants.
/// </summary>
public class ZPhotonOpKey {
	public const byte RoomName               = 255;
	public const byte ClientNr               = 254;
	public const byte Properties             = 251;
	public const byte Broadcast              = 250;
	public const byte Data                   = 245;
	public const byte Address                = 230;
	public const byte GameList               = 222;
	public const byte CachOnlyUniqueRoomName = 215;
}
}

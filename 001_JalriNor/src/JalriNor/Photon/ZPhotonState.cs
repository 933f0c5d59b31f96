namespace JalriNor.Photon
{
	/// <summary>
	/// Represents a photon state.
	/// </summary>
	public enum ZPhotonState
	{
	    /// <summary>
	    /// In order, the states run from disconnected to being in a game room.
	    /// </summary>
	    Disconnected,
	    MasterServer,
	    MasterServerLobby,
		GameServer,
		GameServerRoom
	}
}

/*
 * Lists connection states from Disconnected, through the master server and its lobby, to the game
 * server and its room.
 */
using JalriNor.Photon;


namespace JalriNor.Photon
{
	public enum ZPhotonState
	{
		Disconnected,
		MasterServer,
		MasterServerLobby,
		GameServer,
		GameServerRoom
	}
}

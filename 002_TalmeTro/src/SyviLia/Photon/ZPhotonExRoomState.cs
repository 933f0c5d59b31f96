/*
 * Lists the room states PartySetup, MatchMake and PlayingGame, with values from 0 to 2.
 */
namespace SyviLia.Photon
{
	public enum ZPhotonExRoomState
	{
		PartySetup,
		MatchMake,
		PlayingGame
	}
}

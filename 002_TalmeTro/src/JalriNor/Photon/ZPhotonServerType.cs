/*
 * Names the two server kinds: Master as 0 and Game as 1.
 */
namespace JalriNor.Photon
{
	public enum ZPhotonServerType
	{
		Master,
		Game
	}
}

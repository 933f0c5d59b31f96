/*
 * Lists the server regions, with implicit values starting from Us at 0.
 */
using JalriNor.Global;


namespace JalriNor.Photon
{
	public enum ZPhotonServerRegion
	{
		Us,
		EuWest,
		EuEast,
		Asia,
		Japan
	}
}

namespace JalriNor.Photon
{
	/// <summary>
	/// Represents the photon server region.
	/// </summary>
	public enum ZPhotonServerRegion
	{
		/// <summary>
		/// Us is 0, the default region.
		/// </summary>
		Us,
		EuWest,
		EuEast,
		Asia,
		Japan
	}
}

namespace JalriNor.Photon
{
	/// <summary>
	/// Represents the photon server mode.
	/// </summary>
	public enum ZPhotonServerType
	{
		/// <summary>
		/// Master is 0.
		/// </summary>
		Master,
		Game
	}
}

namespace JalriNor.Photon
{
	/// <summary>
	/// Represents answer code for Photon module.
	/// </summary>
	public enum ZPhotonAnsCode
	{
		/// <summary>
		/// Ok is 0 and the default.
		/// </summary>
		Ok,
		ServerFull,
		ConnectionLost,
		OperationFailed,
		OperationCancelled,
		NoFreePlayers,
		None
	}
}

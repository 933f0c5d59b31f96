/// <summary>
/// Gameplay-wide constants.
/// </summary>
internal static class ZGDfiGpGlobal {

	/// <summary>
	/// Keys every gameplay network event carries; Context must equal the key ZGDfiGpModuleNetwork
	/// reads the context from.
	/// </summary>
	public enum NetworkKeys : byte {
		Context = 100,
		PackageId = 101
	}
}

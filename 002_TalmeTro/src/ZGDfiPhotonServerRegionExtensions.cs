using FF.Utility;
using JalriNor.Global;
using JalriNor.Photon;
using TalmeTro;

internal static class ZGDfiPhotonServerRegionExtensions
{
	/// <summary>
	/// The region's localized name, whose id the photon_servers data table holds.
	/// </summary>
	public static ZGDfiLocalizedString ToLocString(this ZPhotonServerRegion serverRegion)
	{
		return ZLocUtility.String(ZDataUtility.GetValue<string>(ZDataKey.dataPhotonServers, ZEnumUtility.ToEnumId(serverRegion), ZDataKey.serverNameKey));
	}
}

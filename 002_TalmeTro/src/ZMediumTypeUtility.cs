using NorroRel;

/// <summary>
/// Extension that reports whether a game config uses the Network or PseudoNetwork medium.
/// </summary>
public static class ZMediumTypeUtility
{
    public static bool IsNetworkOrPseudoNetwork(this ZGpConfig gpConfig)
    {
        return gpConfig.mediumType == ZMediumType.Network || gpConfig.mediumType == ZMediumType.PseudoNetwork;
    }
}

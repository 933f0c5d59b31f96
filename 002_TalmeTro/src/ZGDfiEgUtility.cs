using NorroRel;

/// <summary>
/// Endgame Context utility
/// </summary>
public static class ZGDfiEgUtility {
	/// <summary>
	/// Get outcome details of self player
	/// </summary>
	/// <returns>null if not found</returns>
    public static ZGDfiEgContext.PlayerOutcome GetSelfOutcome(ZGDfiEgContext egContext)
    {
        // Stays null for every mode but Ffa, so callers must handle null.
        ZGDfiEgContext.PlayerOutcome playerOutcome = null;

        switch (egContext.modeType)
        {
            case NorroRel.ZGpModeType.Ffa:
                // The cast assumes an Ffa context always carries an FfaDef; any other modeDef
                // would throw InvalidCastException.
                ZGDfiEgContext.FfaDef modeFfa = (ZGDfiEgContext.FfaDef)egContext.modeDef;
                playerOutcome = modeFfa.selfOutcome;
                break;
            case NorroRel.ZGpModeType.Team:
            case NorroRel.ZGpModeType.Ftue:
			case NorroRel.ZGpModeType.Training:
            case NorroRel.ZGpModeType.Challenge:
            // These modes carry no self outcome here and fall through to null.
            default:
                break;
        }

        return playerOutcome;
    }
}

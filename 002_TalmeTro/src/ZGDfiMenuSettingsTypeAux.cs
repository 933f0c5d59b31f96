/*
 * Two-way lookup between menu settings types and name strings. One ZBiDictionary backs it, so
 * ToName and FromName read the same pairs. A name need not match its enum member; for example,
 * Help maps to "Leader".
 */
using JalriNor.Collections;

internal static class ZGDfiMenuSettingsTypeAux
{
	private static readonly ZBiDictionary<ZGDfiMenuSettingsType, string> _typeToName = new ZBiDictionary<ZGDfiMenuSettingsType, string>
	{
		{
			ZGDfiMenuSettingsType.None,
			"None"
		},
		{
			ZGDfiMenuSettingsType.Credits,
			"Credits"
		},
		{
			ZGDfiMenuSettingsType.Options,
			"Options"
		},
		{
			ZGDfiMenuSettingsType.Store,
			"Store"
		},
		{
			ZGDfiMenuSettingsType.Help,
			"Leader"
		},
		{
			ZGDfiMenuSettingsType.Tourney,
			"MoveCommand"
		}
	};

	public static string ToName(ZGDfiMenuSettingsType triggerViewType)
	{
		return _typeToName[triggerViewType];
	}

	public static ZGDfiMenuSettingsType FromName(string opponentName)
	{
		return _typeToName[opponentName];
	}
}

/*
 * Maps each of the four league values to its localization string id through a bidirectional
 * dictionary; ToStringId does the forward lookup.
 */
using JalriNor.Global;
using JalriNor.Collections;
using TalmeTro;
using FF.Utility;

internal static class ZGDfiLeagueNumAux
{
	#region Public members

	public static string ToStringId(ZGDfiLeagueNum manageType)
	{
		string ret = _typeToStringId[manageType];
		return ret;
	}

	#endregion

	#region Implementation

	private static readonly JalriNor.Collections.ZBiDictionary<ZGDfiLeagueNum, string> _typeToStringId = new ZBiDictionary<ZGDfiLeagueNum, string>()
	{
		{ ZGDfiLeagueNum.Bronze, "menu_league_bronze" },
		{ ZGDfiLeagueNum.Silver, "menu_league_silver" },
		{ ZGDfiLeagueNum.Gold,   "menu_league_gold" },
		{ ZGDfiLeagueNum.Platinum, "menu_league_platinum" },
	};

	#endregion
}

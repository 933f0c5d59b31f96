/*
 * Gives each leader type the string id that its selector trigger localizes, through one fixed
 * ZBiDictionary lookup. None maps to an empty id.
 */
using JalriNor.Collections;
using TalmeTro;

internal enum ZGDfiMenuLeaderType
{
	None,
	Global,
	Friend
}

internal static class ZGDfiMenuLeaderTypeTypeAux 
{
	private static readonly ZBiDictionary<ZGDfiMenuLeaderType, string> _typeToStringId = new ZBiDictionary<ZGDfiMenuLeaderType, string>()
	{
		{ ZGDfiMenuLeaderType.None,   string.Empty },
		{ ZGDfiMenuLeaderType.Global,   "menu_leader_menu_global" },
		{ ZGDfiMenuLeaderType.Friend,   "menu_leader_menu_friend" },
	};
	
	/// <summary>
	/// Example: Global returns "menu_leader_menu_global".
	/// </summary>
	public static string ToStringId(this ZGDfiMenuLeaderType manageType)
	{
		string strId = _typeToStringId[manageType];
		return strId;
	}
}

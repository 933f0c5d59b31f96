/*
 * Maps each friend manage type to a localization string id and to the menu panel it opens, using
 * two fixed ZBiDictionary tables. Both extension methods are plain indexer lookups on these
 * tables, so each enum value needs an entry in each one.
 */
using JalriNor.Collections;
using TalmeTro;

internal enum ZGDfiMenuFriendManageType
{
	None,
	FrightFight,
	Request
}

internal static class ZGDfiMenuFriendManageTypeTypeAux 
{
	/// <summary>
	/// None maps to an empty id. The other ids reach ZLocUtility.String through the selector
	/// trigger labels.
	/// </summary>
	private static readonly ZBiDictionary<ZGDfiMenuFriendManageType, string> _typeToStringId = new ZBiDictionary<ZGDfiMenuFriendManageType, string>()
	{
		{ ZGDfiMenuFriendManageType.None,   string.Empty },
		{ ZGDfiMenuFriendManageType.FrightFight,   "menu_friend_game" },
		{ ZGDfiMenuFriendManageType.Request, "menu_friend_request"},
	};
	
	/// <summary>
	/// Example: Request gives FriendRequest, which the friends screen passes to ChangePanelState.
	/// </summary>
	private static readonly ZBiDictionary<ZGDfiMenuFriendManageType, ZGDfiMenuPanelType> _manageTypeToPanelType = new ZBiDictionary<ZGDfiMenuFriendManageType, ZGDfiMenuPanelType>()
	{
		{ ZGDfiMenuFriendManageType.None,   ZGDfiMenuPanelType.Unknown },
		{ ZGDfiMenuFriendManageType.FrightFight,   ZGDfiMenuPanelType.FriendGame },
		{ ZGDfiMenuFriendManageType.Request, ZGDfiMenuPanelType.FriendRequest},
	};
	
	public static string ToStringId(this ZGDfiMenuFriendManageType manageType)
	{
		string strId = _typeToStringId[manageType];
		return strId;
	}

	public static ZGDfiMenuPanelType GetPanelType(this ZGDfiMenuFriendManageType manageType)
	{
		ZGDfiMenuPanelType manageTypeString = _manageTypeToPanelType[manageType];
		return manageTypeString;
	}
}

/*
 * Defines the menu opponent kinds and maps each one except Unknown to a localisation string id
 * through a two-way dictionary, which ToStringId reads.
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using JalriNor.Collections;

// A menu opponent type.
internal enum ZGDfiMenuOpponentType
{
    /// <summary>
    /// Unknown is the only member with no entry in _typeToStringId.
    /// </summary>
    Unknown,
    None,
    AI,
    Friend,
    FriendRandom,
}

/// <summary>
/// Extensions for menu opponent type.
/// </summary>
internal static class ZGDfiMenuOpponentTypeAux
{
    private static readonly ZBiDictionary<ZGDfiMenuOpponentType, string> _typeToStringId =
    new ZBiDictionary<ZGDfiMenuOpponentType, string>
    {
        { ZGDfiMenuOpponentType.None, "menu_setup_select_none" },
        { ZGDfiMenuOpponentType.AI, "menu_setup_select_ai" },
        { ZGDfiMenuOpponentType.Friend, "menu_setup_select_friend" },
        { ZGDfiMenuOpponentType.FriendRandom, "menu_setup_select_random" }
    };
    
    public static string ToStringId(this ZGDfiMenuOpponentType opponentType)
    {
        string stringId = _typeToStringId[opponentType];
        return stringId;
    }
}

/*
 * Defines player slots 0 to 3 plus PlayerUnknown and converts between them and slot indices or
 * localisation string ids. One two-way dictionary pairs each type with its index, so ToPlayerIndex
 * works in both directions: from a type it reads the index, and from an int it looks up the type
 * on the other side. A second dictionary gives each slot's display string id.
 */
using System.Collections.Generic;
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.Collections;
using JalriNor.Skeleton;

/// <summary>
/// Player type to help with sorting.
/// </summary>
public enum ZGDfiMenuPlayerType
{
    /// <summary>
    /// PlayerUnknown has value -1 and index -1, so converting -1 back also gives PlayerUnknown.
    /// </summary>
    PlayerUnknown = -1,
    Player0 = 0,
    Player1 = 1,
    Player2 = 2,
    Player3 = 3,
}

/// <summary>
/// Extensions to player type,
/// </summary>
internal static class ZGDfiMenuPlayerTypeExtensions
{    
    private static readonly JalriNor.Collections.ZBiDictionary<ZGDfiMenuPlayerType, int> _dictionary = new JalriNor.Collections.ZBiDictionary<ZGDfiMenuPlayerType, int>
    {
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPlayerType, int>(ZGDfiMenuPlayerType.PlayerUnknown, -1),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPlayerType, int>(ZGDfiMenuPlayerType.Player0, 0),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPlayerType, int>(ZGDfiMenuPlayerType.Player1, 1),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPlayerType, int>(ZGDfiMenuPlayerType.Player2, 2),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPlayerType, int>(ZGDfiMenuPlayerType.Player3, 3),
    };

    private static readonly ZBiDictionary<ZGDfiMenuPlayerType, string> _typeToStringId =
    new ZBiDictionary<ZGDfiMenuPlayerType, string>
    {
        { ZGDfiMenuPlayerType.PlayerUnknown, string.Empty },
        { ZGDfiMenuPlayerType.Player0, "menu_local_player_name_1" },
        { ZGDfiMenuPlayerType.Player1, "menu_local_player_name_2" },
        { ZGDfiMenuPlayerType.Player2, "menu_local_player_name_3" },
        { ZGDfiMenuPlayerType.Player3, "menu_local_player_name_4" }
    };

    /// <summary>
    /// Return player index from type.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="playerType">Player type.</param>
    public static int ToPlayerIndex(this ZGDfiMenuPlayerType playerType)
    {
        return _dictionary[playerType];
    }

    /// <summary>
    /// Return player type from index.
    /// </summary>
    /// <returns>The player type.</returns>
    /// <param name="slotIndex">Slot index.</param>
    public static ZGDfiMenuPlayerType ToPlayerIndex(this int slotIndex)
    {
        ZGDfiMenuPlayerType result = ZGDfiMenuPlayerType.PlayerUnknown;
        // An int with no entry, such as 4 or -2, falls back to PlayerUnknown rather than failing;
        // TryGetLeft finds the type side of the pair from its int.
        if (!_dictionary.TryGetLeft(slotIndex, out result))
        {
            result = ZGDfiMenuPlayerType.PlayerUnknown;
        }
        return result;
    }
    
    /// <summary>
    /// Player0 gives "menu_local_player_name_1", because the string ids count from 1 while the
    /// slots count from 0.
    /// </summary>
    public static string ToStringId(this ZGDfiMenuPlayerType playerType)
    {
        string stringId = _typeToStringId[playerType];
        return stringId;
    }
}

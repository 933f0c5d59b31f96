/*
 * Lists menu player stage types and maps each of the three to a readable name through a two-way
 * dictionary, which ToName reads; for example, ArenaSelect gives "choosing arena".
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor.CoreLibrary;
using JalriNor.Events;
using JalriNor.Global;
using JalriNor.Skeleton;

// A menu player select type type.
internal enum ZGDfiMenuPlayerStageType
{
    /// <summary>
    /// The enum order differs from the dictionary's order, but ToName finds names by key, so order
    /// does not affect it.
    /// </summary>
    BoostSelect,
    ArenaSelect,
    None,
}

/// <summary>
/// Extensions for menu player select type type.
/// </summary>
internal static class ZGDfiMenuPlayerScreenTypeAux
{
    private static readonly JalriNor.Collections.ZBiDictionary<ZGDfiMenuPlayerStageType, string> _typeToName =
    new JalriNor.Collections.ZBiDictionary<ZGDfiMenuPlayerStageType, string>
    {
        { ZGDfiMenuPlayerStageType.ArenaSelect, "choosing arena" },
        { ZGDfiMenuPlayerStageType.BoostSelect, "picking boost" },
        { ZGDfiMenuPlayerStageType.None, "none" }
    };
	
    public static string ToName(this ZGDfiMenuPlayerStageType characterStageType)
    {
        return _typeToName[characterStageType];
    }
}

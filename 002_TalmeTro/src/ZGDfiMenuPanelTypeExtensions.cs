/*
 * Maps each listed menu panel type to the name of its canvas object through a two-way dictionary
 * filled once when the class loads; ToCanvasName looks up the name for a given type.
 */
using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Collections;
using JalriNor.CoreLibrary;
using JalriNor.Events;
using JalriNor.Global;
using JalriNor.Skeleton;

/// <summary>
/// Extend the menu panel type to help working with it.
/// </summary>
internal static class ZGDfiMenuPanelTypeExtensions
{
    /// <summary>
    /// The type to name.
    /// </summary>
    private static readonly ZBiDictionary<ZGDfiMenuPanelType, string> _dictionary = new ZBiDictionary<ZGDfiMenuPanelType, string>
    {
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Info, "panel_info"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Help, "panel_help"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Skill, "panel_skill_upgrade"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Trait, "panel_trait_upgrade"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Gear, "panel_gear_upgrade"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.FriendGame, "panel_friend_game"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.FriendFb, "panel_friend_fb"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.FriendRequest, "panel_friend_request"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Leader, "panel_leader"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.Ach, "panel_ach"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.BankCoin, "panel_bank_coin"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.BankPremium, "panel_bank_premium"),
        new System.Collections.Generic.KeyValuePair<ZGDfiMenuPanelType, string>(ZGDfiMenuPanelType.League, "panel_league"),
    };
    
    /// <summary>
    /// Names are not always the lower-cased type name: Skill gives "panel_skill_upgrade" and Gear
    /// gives "panel_gear_upgrade". Only the thirteen types listed in _dictionary have entries, and
    /// because the dictionary is two-way, each name belongs to exactly one type.
    /// </summary>
    public static string ToCanvasName(this ZGDfiMenuPanelType canvasType)
    {
        // The lookup uses the dictionary's indexer directly, with no fallback for a type that has
        // no entry.
        return _dictionary[canvasType];
    }
}

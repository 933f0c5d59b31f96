using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;

/// <summary>
/// Data storage for local players.
/// </summary>
internal class ZGDfiMenuDataStorageOpponentLocal : ZGDfiMenuAbstractDataStorageOpponent
{
    /// <summary>
    /// This is invoked when the object is awaked.
    /// </summary>
    protected override void DoAwake()
    {
        // Entries are added in display order; None comes first, then AI, and both share the same
        // selected-button label key.
        data.Add(new DataOpponent(ZGDfiMenuOpponentType.None, "menu_ffa_local_btn_char_selected"));
        data.Add(new DataOpponent(ZGDfiMenuOpponentType.AI, "menu_ffa_local_btn_char_selected"));
    }
}

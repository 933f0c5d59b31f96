using FF.Attributes;
using FF.Utility;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;

/// <summary>
/// Data storage for online players.
/// </summary>
internal class ZGDfiMenuDataStorageOpponentOnline : ZGDfiMenuAbstractDataStorageOpponent
{
    /// <summary>
    /// This is invoked when the object is awaked.
    /// </summary>
    protected override void DoAwake()
    {
        // Online play offers only the random friend choice, with the same selected-button label
        // key as the local list.
        data.Add(new DataOpponent(ZGDfiMenuOpponentType.FriendRandom, "menu_ffa_local_btn_char_selected"));
    }
}

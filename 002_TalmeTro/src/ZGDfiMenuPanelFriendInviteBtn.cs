using UnityEngine;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

/// <summary>
/// Invite is the only button on a friend row.
/// </summary>
public class ZGDfiMenuPanelFriendInviteBtn : ZGDfiButtonT<ZGDfiMenuPanelFriendInviteBtn.BtnType>
{
    public enum BtnType
    {
        Invite,
    }
}

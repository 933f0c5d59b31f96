/*
 * Creates slot cells for the player-select panel from Inspector-assigned prefabs. Each method
 * instantiates one prefab, takes its matching cell component and stamps the player type on it.
 * Only the character-icon and opponent-select cells are also handed the owner's GameObject as
 * their delegate object. The caller places the returned cell in the table.
 */
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

internal class ZGDfiMenuPanelPlayerSelectBulderCell : MonoBehaviour
{
    // published
    public GameObject prefabCellPlayerIcon;
    public GameObject prefabCellOpponentSelection;
    public GameObject prefabCellInviteWaitingAccept;
    public GameObject prefabCellInviteAcceptTimeout;
    public GameObject prefabCellInviteAccepted;
    public GameObject prefabCellJoystickIcon;

    public void Start()
    {
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellCharacterIcon(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        // A new instance on every call; the prefab must carry the character-icon component for the
        // GetComponent result to be usable.
        var __instanceCell = Instantiate(prefabCellPlayerIcon) as GameObject;
        var __cellPlayerCharacterIcon = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellCharacterIcon>();
        __cellPlayerCharacterIcon.playerType = playerType;
        // Points the icon cell's purchase delegate at the panel, which implements the character
        // purchase delegate interface.
        __cellPlayerCharacterIcon.goCharacterPurchaseDelegate = owner.gameObject;
        return __cellPlayerCharacterIcon;
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellOpponentSelect(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        var __instanceCell = Instantiate(prefabCellOpponentSelection) as GameObject;
        var __cellPlayerOpponentSelect = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellOpponentSelect>();
        __cellPlayerOpponentSelect.playerType = playerType;
        // Points the opponent-select cell back at the panel, which implements the friend-invite
        // delegate interface and receives HandleFriendInviteSend.
        __cellPlayerOpponentSelect.goFriendInviteDelegate = owner.gameObject;
        return __cellPlayerOpponentSelect;
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellInviteWaitingAccept(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        var __instanceCell = Instantiate(prefabCellInviteWaitingAccept) as GameObject;
        var __cellPlayerInviteWaitingAccept = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellInviteWaitingAccept>();
        __cellPlayerInviteWaitingAccept.playerType = playerType;
        return __cellPlayerInviteWaitingAccept;
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellInviteFailed(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        // The failed-invite cell is built from the accept-timeout prefab and component; the panel
        // uses it for both timeout and failure.
        var __instanceCell = Instantiate(prefabCellInviteAcceptTimeout) as GameObject;
        var __cellPlayerInviteAcceptTimeout = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellInviteAcceptTimeout>();
        __cellPlayerInviteAcceptTimeout.playerType = playerType;
        return __cellPlayerInviteAcceptTimeout;
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellInviteAccepted(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        var __instanceCell = Instantiate(prefabCellInviteAccepted) as GameObject;
        var __cellPlayerInviteAccepted = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellInviteAccepted>();
        __cellPlayerInviteAccepted.playerType = playerType;
        return __cellPlayerInviteAccepted;
    }

    public ZGDfiMenuPanelPlayerSelectCell GetCellJoystickIcon(ZGDfiMenuPanelPlayerSelect owner, ZGDfiMenuPlayerType playerType)
    {
        var __instanceCell = Instantiate(prefabCellJoystickIcon) as GameObject;
        var __cellPlayerJoysitckIcon = __instanceCell.GetComponent<ZGDfiMenuPanelPlayerSelectCellJoystickIcon>();
        __cellPlayerJoysitckIcon.playerType = playerType;
        return __cellPlayerJoysitckIcon;
    }
}

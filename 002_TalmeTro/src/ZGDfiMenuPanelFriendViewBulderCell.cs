/*
 * Cell factory for the friend table, covering empty, header, friend game, friend request and match
 * invite rows. Every getter clones its prefab with Instantiate and takes the matching cell
 * component. It passes row parity as index%2==0, and for data rows it casts FriendCellData.content
 * to the type that cell expects.
 */
using UnityEngine;

internal class ZGDfiMenuPanelFriendViewBulderCell : MonoBehaviour
{
	public GameObject prefabFriendGameCell;
	public GameObject prefabFriendFbCell;
	public GameObject prefabFriendRequestCell;
	public GameObject prefabFriendMatchInviteCell;
	public GameObject prefabHeaderCell;
	public GameObject prefabEmptyCell;

	public void Start()
	{
	}
	
	public ZGDfiTableViewCell GetFriendEmptyCell(int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendEmptyCell = (GameObject)Instantiate(prefabEmptyCell);
		ZGDfiMenuPanelFriendEmptyCell friendEmptyCell = gameObjectFriendEmptyCell.GetComponent<ZGDfiMenuPanelFriendEmptyCell>();
		// A negative index still resolves: -3%2 is -1 in C#, so that row counts as odd.
		friendEmptyCell.SetData(index%2==0);
		return friendEmptyCell;
	}

	public ZGDfiTableViewCell GetFriendHeaderCell(int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendHeaderCell = (GameObject)Instantiate(prefabHeaderCell);
		ZGDfiMenuPanelFriendHeaderCell friendHeaderCell = gameObjectFriendHeaderCell.GetComponent<ZGDfiMenuPanelFriendHeaderCell>();
		// Content is the localization key for the header title.
		friendHeaderCell.SetDataTitle((string)data.content);
		return friendHeaderCell;
	}
	
	public ZGDfiTableViewCell GetFriendGameCell(ZGDfiIMenuPanelFriendGameViewDelegate friendDelegate, int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
    {
		GameObject gameObjectFriendGameCell = (GameObject)Instantiate(prefabFriendGameCell);
		ZGDfiMenuPanelFriendGameViewCell friendGameCell = gameObjectFriendGameCell.GetComponent<ZGDfiMenuPanelFriendGameViewCell>();
		// The game cell keeps the caller's delegate in its friendInviteDelegate field.
		friendGameCell.friendInviteDelegate = friendDelegate;
		// Friend game rows and match invite rows both take ZGDfiMenuJobGetFriends.DataFriend
		// content. Any other content type makes the cast throw.
		friendGameCell.SetData((ZGDfiMenuJobGetFriends.DataFriend)data.content, index%2==0);
		return friendGameCell;
	}

	public ZGDfiTableViewCell GetFriendRequestCell(ZGDfiIMenuPanelFriendRequestViewDelegate friendDelegate, int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
    {
		GameObject gameObjectFriendRequestCell = (GameObject)Instantiate(prefabFriendRequestCell);
		ZGDfiMenuPanelFriendRequestViewCell friendRequestCell = gameObjectFriendRequestCell.GetComponent<ZGDfiMenuPanelFriendRequestViewCell>();
		friendRequestCell.friendDelegate = friendDelegate;
		// Same setup as the request builder: DataRequest content plus the request delegate.
		friendRequestCell.SetData((ZGDfiMenuJobGetRequests.DataRequest)data.content, index%2==0);
		return friendRequestCell;
	}

	public ZGDfiTableViewCell GetFriendMatchInviteCell(ZGDfiIMenuPanelFriendInviteDelegate friendDelegate, int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendInviteCell = (GameObject)Instantiate(prefabFriendMatchInviteCell);
		ZGDfiMenuPanelFriendInviteCell friendInviteCell = gameObjectFriendInviteCell.GetComponent<ZGDfiMenuPanelFriendInviteCell>();
		// The invite cell receives its delegate through friendInviteSelectDelegate before SetData.
		friendInviteCell.friendInviteSelectDelegate = friendDelegate;
		friendInviteCell.SetData((ZGDfiMenuJobGetFriends.DataFriend)data.content, index%2==0);
		return friendInviteCell;
	}
}

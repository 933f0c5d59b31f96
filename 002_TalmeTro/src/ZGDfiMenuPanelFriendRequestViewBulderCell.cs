/*
 * Instantiates friend request table cells from three prefabs. Each getter clones its prefab,
 * fetches the cell component, fills it from FriendCellData and returns it as a table view cell.
 */
using UnityEngine;

internal class ZGDfiMenuPanelFriendRequestViewBulderCell : MonoBehaviour
{
	public GameObject prefabFriendRequestCell;
	public GameObject prefabHeaderCell;
	public GameObject prefabEmptyCell;
	
	public void Start()
	{
	}
	
	public ZGDfiTableViewCell GetFriendEmptyCell(int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendEmptyCell = (GameObject)Instantiate(prefabEmptyCell);
		ZGDfiMenuPanelFriendEmptyCell friendEmptyCell = gameObjectFriendEmptyCell.GetComponent<ZGDfiMenuPanelFriendEmptyCell>();
		// Row parity drives the background. Index 4 gives 4%2==0, the even sprite, and index 3
		// gives the odd one.
		friendEmptyCell.SetData(index%2==0);
		return friendEmptyCell;
	}
	
	public ZGDfiTableViewCell GetFriendHeaderCell(int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendHeaderCell = (GameObject)Instantiate(prefabHeaderCell);
		ZGDfiMenuPanelFriendHeaderCell friendHeaderCell = gameObjectFriendHeaderCell.GetComponent<ZGDfiMenuPanelFriendHeaderCell>();
		// Header content must be a string id, or the cast throws.
		friendHeaderCell.SetDataTitle((string)data.content);
		return friendHeaderCell;
	}

	public ZGDfiTableViewCell GetFriendRequestCell(ZGDfiIMenuPanelFriendRequestViewDelegate friendDelegate, int index, ZGDfiMenuPanelFriendGenericCell.FriendCellData data)
	{
		GameObject gameObjectFriendRequestCell = (GameObject)Instantiate(prefabFriendRequestCell);
		ZGDfiMenuPanelFriendRequestViewCell friendRequestCell = gameObjectFriendRequestCell.GetComponent<ZGDfiMenuPanelFriendRequestViewCell>();
		friendRequestCell.friendDelegate = friendDelegate;
		// Content must be a ZGDfiMenuJobGetRequests.DataRequest. The cell is given the caller's
		// delegate before its data and parity.
		friendRequestCell.SetData((ZGDfiMenuJobGetRequests.DataRequest)data.content, index%2==0);
		return friendRequestCell;
	}
	
}

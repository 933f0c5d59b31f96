/*
 * Builds leader table rows by cloning a prefab, taking its cell component and passing row parity
 * as index%2==0.
 */
using UnityEngine;

/// 排行cell生成器
internal class ZGDfiMenuPanelLeaderViewBulderCell : MonoBehaviour
{
	public GameObject prefabLeaderDataCell;
	public GameObject prefabLeaderEmptyCell;

	public void Start()
	{
	}

	public ZGDfiTableViewCell GetLeaderEmptyCell(int index, ZGDfiMenuPanelLeaderGenericCell.LeaderCellData data)
	{
		GameObject gameObjectFriendEmptyCell = (GameObject)Instantiate(prefabLeaderEmptyCell);
		ZGDfiMenuPanelLeaderEmptyCell friendEmptyCell = gameObjectFriendEmptyCell.GetComponent<ZGDfiMenuPanelLeaderEmptyCell>();
		// Index 0 is even and gets the even background.
		friendEmptyCell.SetData(index%2==0);
		return friendEmptyCell;
	}

	public ZGDfiTableViewCell GetLeaderDataCell(int index, ZGDfiMenuPanelLeaderGenericCell.LeaderCellData data)
	{
		GameObject gameObjectFriendGameCell = (GameObject)Instantiate(prefabLeaderDataCell);
		ZGDfiMenuPanelLeaderViewCell friendGameCell = gameObjectFriendGameCell.GetComponent<ZGDfiMenuPanelLeaderViewCell>();
		// Content must be a DataLeader. The cell may replace the parity sprite on the current
		// player's row.
		friendGameCell.SetData((DataLeader)data.content, index%2==0);
		return friendGameCell;
	}
}

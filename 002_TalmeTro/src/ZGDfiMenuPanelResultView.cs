/*
 * Data source and delegate for the match results table. SetDataAndReload stores the rows and
 * reloads, and on reload the table asks for the count and then builds a fresh cell for each index.
 * Invites from cells come back through HandleInvite, which runs a friend-request coroutine and
 * then either updates the cell or shows an alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelResultView : MonoBehaviour, ZGDfiIMenuPanelResultInviteDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
	public GameObject prefabCell;

	private ZGDfiTableView _tableView;
	private List<ZGDfiScreenControllerMatchResults.DataResult> _dataResults = new List<ZGDfiScreenControllerMatchResults.DataResult>();
	
	public void Start()
	{
		// Start must run before SetDataAndReload or ReloadData, because both use this table view.
		_tableView = GetComponent<ZGDfiTableView>();
	}
	
	public void SetDataAndReload(List<ZGDfiScreenControllerMatchResults.DataResult> dataResults)
	{
		// The caller's list is kept by reference, not copied.
		_dataResults = dataResults;
		_tableView.Reload();
	}
	
	public void ReloadData()
	{
		_tableView.Reload();
	}
	
	private IEnumerator CoFriendAdd(int resultIndex, string playerId)
	{
		// An activity indicator keyed on this view stays up while the job runs and is released
		// before either outcome is handled.
		ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_sending_friend_request"));

		ZGDfiMenuJoFriendInviteSendOrConfirm jobFriendInvite = new ZGDfiMenuJoFriendInviteSendOrConfirm(playerId);
		jobFriendInvite.Begin();
		
		// Polls once per frame until the job reports that it is fetched.
		while (!jobFriendInvite.isFetched)
		{
			yield return null;
		}

		ZActivityUtility.ReleaseActivity(this);

		if (jobFriendInvite.isSuccessful)
		{
			// resultIndex is the index of the cell that raised the invite, so that same row is
			// switched to invited.
			ZGDfiTableViewCell cell = _tableView.GetCellAtIndex(resultIndex);
			ZGDfiMenuPanelResultCell cellResult = cell as ZGDfiMenuPanelResultCell;
			cellResult.SwitchToStatePlayerInvited();
		}
		else
		{
			ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
				ZLocUtility.String("alert_view_title_friend_invite"),
				ZLocUtility.String("Friend invitation failed"),
				-1,
				true,
				ZLocUtility.String("menu_btn_ok"));
			jobShowAlert.Begin();
			
			// Waits for the alert job to finish before the coroutine ends.
			while (!jobShowAlert.isFetched)
			{
				yield return null;
			}			
		}
	}
	
#region ZGDfiITableViewDataSource

	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
	{
		// A new cell is instantiated from prefabCell for each request.
		GameObject cellGo = (GameObject)Instantiate(prefabCell);
		
		ZGDfiScreenControllerMatchResults.DataResult dataResult = _dataResults[index];
		
		ZGDfiMenuPanelResultCell cell = cellGo.GetComponent<ZGDfiMenuPanelResultCell>();
		cell.inviteDelegate = this;
		// Even indexes get the even background, so row 0 is even and row 1 is odd.
		cell.SetData(dataResult, (index % 2 == 0));
		
		return cell;
	}

    public int numberOfCellsInTableView
    {
		get { return _dataResults.Count; }
    }

#endregion ZGDfiITableViewDataSource

#region ZGDfiITableViewDelegate

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
    	// Rows are never selectable.
    	shouldBeSelected = false;
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {
    }

#endregion

#region ZGDfiIMenuPanelResultInviteDelegate

	public void HandleInvite(int resultIndex, string playerId)
	{
		StartCoroutine(CoFriendAdd(resultIndex, playerId));
	}

#endregion ZGDfiIMenuPanelResultInviteDelegate
}

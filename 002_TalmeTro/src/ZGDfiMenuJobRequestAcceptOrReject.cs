/*
 * Accepts or rejects a pending friend request from the given sender. Accepting adds the sender as
 * a friend and then deletes the request, while rejecting only deletes it. A loading activity stays
 * up through the network steps, and an error alert follows any failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PlayerIOClient;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.ObjectModel;

using TalmeTro;
using TalmeTro.Friends;

class ZGDfiMenuJobRequestAcceptOrReject : JalriNor.ZJob<ZAnsSimple>
{
	public enum Status
	{
		Accepted=0,
		Rejected
	}

	private readonly string _senderId;

	private readonly Status _status;

	private ZGDfiJobShowActivity _jobShowActivity;

	public ZGDfiMenuJobRequestAcceptOrReject(string senderId, Status status)
	{
		_senderId=senderId;
		_status=status;
	}

	protected override void DoBegin()
	{
		// Saves the profile before any network work starts.
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}

	private IEnumerator CoDoBegin()
	{
		bool isSuccess=false;
		bool shouldDeleteRequest=false;
		
		// The activity is begun but not waited on; ForceFetch closes it below.
		ZGDfiJobShowActivity jobShowActivity0=new ZGDfiJobShowActivity(ZLocUtility.String("activity_view_message_loading"), true);
		jobShowActivity0.Begin();

		TalmeTro.ZJobEnsureRegisteredClient jobEnsureClient=new TalmeTro.ZJobEnsureRegisteredClient();
		yield return BeginAndWaitJob(jobEnsureClient);
		
		if (jobEnsureClient.isSuccessful)
		{
			if (_status==Status.Accepted)
			{
				ZJobFriendAdd jobFriendAdd=new ZJobFriendAdd(jobEnsureClient.ans.registeredClient, _senderId, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
				yield return BeginAndWaitJob(jobFriendAdd);
				
				// If adding the friend fails, the request is not deleted, so it stays pending and
				// the job reports failure.
				if (jobFriendAdd.isSuccessful)
				{
					shouldDeleteRequest=true;
				}
			}
			else 
			{
				shouldDeleteRequest=true;
			}
			
			if (shouldDeleteRequest)
			{
				ZJobFriendInviteDelete jobInviteDelete=new ZJobFriendInviteDelete(jobEnsureClient.ans.registeredClient, _senderId, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
				yield return BeginAndWaitJob(jobInviteDelete);
				
				// For both accept and reject, the overall result is the result of the delete step
				// alone.
				isSuccess=jobInviteDelete.isSuccessful;
			}
		}

		// The activity is closed before the alert so the two never show at once.
		jobShowActivity0.ForceFetch(false);

		if (!isSuccess)
		{
			ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"), ZLocUtility.String("alert_view_message_error_internet_connection"), -1, true, new ZGDfiLocalizedString[]{ZLocUtility.String("alert_view_btn_ok")});
			jobShowAlert.Begin();
			
			while (!jobShowAlert.isFetched)
			{
				yield return null;
			}
		}
		
		// Fetches false when no client could be obtained, the add failed, or the delete failed.
		Fetch(new ZAnsSimple(isSuccess));
	}
}

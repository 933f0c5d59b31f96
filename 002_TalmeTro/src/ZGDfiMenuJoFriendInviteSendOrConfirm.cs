/*
 * Sends or confirms a friend invite from the logged-in player to the given receiver. The steps run
 * in a coroutine on the schedule manager: first a registered client is obtained, then the invite
 * job runs with that client. Any failure shows an error alert, and the job fetches only after the
 * user dismisses it.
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
using JalriNor.Unity3d.Scripters;

using TalmeTro;
using TalmeTro.Friends;

class ZGDfiMenuJoFriendInviteSendOrConfirm : JalriNor.ZJob<ZAnsSimple>
{
	private string _playerRecieverId=string.Empty;

	public ZGDfiMenuJoFriendInviteSendOrConfirm(string playerRecieverId)
	{
		_playerRecieverId=playerRecieverId;
	}

	protected override void DoBegin()
	{
		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}

	private IEnumerator CoDoBegin()
	{
		bool isSuccess=false;

		TalmeTro.ZJobEnsureRegisteredClient jobEnsureClient=new TalmeTro.ZJobEnsureRegisteredClient();
		// The invite job needs the registered client from this job, so it only runs once this job
		// succeeds.
		yield return BeginAndWaitJob(jobEnsureClient);

		if (jobEnsureClient.isSuccessful)
		{
			ZJobFriendInviteSendOrConfirm jobFriendInvite=new ZJobFriendInviteSendOrConfirm(jobEnsureClient.ans.registeredClient, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId, _playerRecieverId);
			yield return BeginAndWaitJob(jobFriendInvite);

			if (jobFriendInvite.isSuccessful)
			{
				isSuccess=true;
			}
		}

		// One alert covers both a failed client registration and a failed invite.
		if (!isSuccess)
		{
			ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"), ZLocUtility.String("alert_view_message_error_internet_connection"), -1, true, new ZGDfiLocalizedString[]{ZLocUtility.String("alert_view_btn_ok")});
			yield return BeginAndWaitJob(jobShowAlert);
		}

		// The job is always fetched, with false after any failure, so callers waiting on it never
		// hang.
		Fetch(new ZAnsSimple(isSuccess));
	}
}

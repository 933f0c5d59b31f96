/*
 * Invites Facebook friends who do not use the app. The chain is a Facebook login, then a friend
 * picker, then an invite request to the selected friends. Each step runs only if the one before it
 * succeeded, and an error alert is shown after any failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PlayerIOClient;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Unity3d;
using JalriNor.Unity3d.ObjectModel;
using JalriNor.Unity3d.Scripters;

using Facebook;

using TalmeTro;

class ZGDfiMenuJobFacebookFriendInvite : JalriNor.ZJob<ZAnsSimple>
{
	private ZGDfiJobShowActivity _jobShowActivity;

	public ZGDfiMenuJobFacebookFriendInvite ()
	{
	}

	protected override void DoBegin()
	{
		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}

	private IEnumerator CoDoBegin()
	{
		bool isSuccess=false;

		ZGDfiMenuJobFbLogin quFacebookLogin=new ZGDfiMenuJobFbLogin();
		quFacebookLogin.Begin();
		
		while (!quFacebookLogin.isFetched)
		{
			yield return null;
		}

		if (quFacebookLogin.isSuccessful)
		{
			// Opens the picker limited to friends not using the app; the first two arguments are
			// passed as they stand.
			TalmeTro.Facebook.ZFacebookJobShowFriendPicker quShowFriendPicker=new TalmeTro.Facebook.ZFacebookJobShowFriendPicker(true, 1000, FacebookFriendFilter.NotUsingApp);
			quShowFriendPicker.Begin();
			
			while (!quShowFriendPicker.isFetched)
			{
				yield return null;
			}
			
			if (quShowFriendPicker.isSuccessful)
			{
				// The invite request is sent only if at least one friend was picked.
				if (quShowFriendPicker.ans.selectedFriends.Count>0)
				{
					List<string> selectedFriends=quShowFriendPicker.ans.selectedFriends;
					
					TalmeTro.Facebook.ZFacebookJobInviteFriends quInviteFriends=new TalmeTro.Facebook.ZFacebookJobInviteFriends(selectedFriends, ZLocUtility.String("facebook_friend_invite_title").text, ZLocUtility.String("facebook_friend_invite_message").text, true);
					quInviteFriends.Begin();
					
					while (!quInviteFriends.isFetched)
					{
						yield return null;
					}
					
					// Here the result comes from the invite answer itself rather than from whether
					// the invite job succeeded.
					isSuccess=quInviteFriends.ans.isSuccessful;
				}
				else 
				{
					// Closing the picker with no selection counts as success, so no error alert is
					// shown.
					isSuccess=true;
				}
			}		
		}
		
		// Reached with false after a failed login, a failed picker or a failed invite. The job
		// waits for the alert to be dismissed before fetching.
		if (!isSuccess)
		{
			ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"), ZLocUtility.String("alert_view_message_facebook_error_general"), -1, true, new ZGDfiLocalizedString[]{ZLocUtility.String("alert_view_btn_ok")});
			jobShowAlert.Begin();
			
			while (!jobShowAlert.isFetched)
			{
				yield return null;
			}
		}

		Fetch(new ZAnsSimple(isSuccess));
	}
}

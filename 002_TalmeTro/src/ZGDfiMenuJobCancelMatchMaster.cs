/*
 * Cancels the running match master and finishes once the restoring job it returns has completed,
 * showing a blocking activity while waiting.
 */
using UnityEngine;
using System;
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.Scripters;

using TalmeTro;

class ZGDfiMenuJobCancelMatchMaster : JalriNor.ZJob<ZAnsSimple>
{
	public ZGDfiMenuJobCancelMatchMaster ()
	{
	}

	protected override void DoBegin()
	{
		ZGDfiMatchMaster matchMaster=ZGDfiMatchMaster.Find();

		ZIJob restoringJob=matchMaster.Cancel();
		if (restoringJob==null)
		{
			// A null restoring job means nothing is left to wait for, so the job completes at
			// once.
			Fetch(new ZAnsSimple(true));
		}
		else
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoWaitRestore, restoringJob);
		}
	}

	private IEnumerator CoWaitRestore(object param)
	{
		ZIJob restoringJob=(ZIJob)param;
		restoringJob.Begin();

		// If the restoring job finishes during its own Begin call, no activity is shown. Otherwise
		// the activity is kept until the job is fetched and then released.
		if (!restoringJob.isFetched)
		{
			ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_match_make_canceling"));
			
			while (!restoringJob.isFetched)
			{
				yield return null;
			}
			
			ZActivityUtility.ReleaseActivity(this);
		}

		Fetch(new ZAnsSimple(true));
	}
}

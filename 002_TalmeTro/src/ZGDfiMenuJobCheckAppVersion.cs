/*
 * Compares the marketing version of the build with the version from the app settings job, and
 * fetches false when the build is older.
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

using TalmeTro;
using TalmeTro.PlayerIo;

class ZGDfiMenuJobCheckAppVersion : JalriNor.ZJob<ZAnsSimple>
{
	public ZGDfiMenuJobCheckAppVersion ()
	{
	}

	protected override void DoBegin()
	{
		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}

	private IEnumerator CoDoBegin()
	{
		// Starts as true, so a failed settings request still lets the app through.
		bool isSuccess=true;

		ZPlayerIoJobAppSettings appCheckVersionJob = new ZPlayerIoJobAppSettings();
		appCheckVersionJob.Begin();
		while (!appCheckVersionJob.isFetched)
		{
			yield return null;
		}

		if (appCheckVersionJob.isSuccessful)
		{
			// Versions without a dot, or with a different number of parts, count as outdated.
			if (!appCheckVersionJob.ans.version.Contains(".") || !ZConst.versionMarketing.Contains("."))
            {
                isSuccess = false;
            }
			else 
			{
				string[] appStoreVersion = appCheckVersionJob.ans.version.Split('.');
				string[] currentVersion = ZConst.versionMarketing.Split('.');

				if(currentVersion.Length != appStoreVersion.Length)
				{
					isSuccess = false;
				}
				else
				{
					int curV = 0;
					int appV = 0;
					
					// Compares part by part from the left, and the first part that differs
					// decides. For example, build 1.4.2 against store 1.5.0: 1 equals 1, then 4 <
					// 5 gives false. Build 2.0 against 1.9 stops at 2 > 1 and keeps true.
					for(int i=0 ; i<currentVersion.Length ; ++i)
					{
						curV = int.Parse(currentVersion[i]);
						appV = int.Parse(appStoreVersion[i]);
						
						if(curV > appV)
						{
							break;
						}
						else if(curV < appV)
						{
							isSuccess = false;
							break;
						}
					}
				}
			}
		}

    	Fetch(new ZAnsSimple(isSuccess));
	}
}

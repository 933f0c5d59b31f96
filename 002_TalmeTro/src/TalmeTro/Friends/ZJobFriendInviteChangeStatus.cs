/*
 * Writes a new status and time onto an existing friend invite. The key is derived once in the
 * constructor from the invite's sender and receiver. The fiber loads that key from "FriendInvite",
 * overwrites "status" with the enum name and "time" with sTime, and saves. A missing record is not
 * created; the job answers ValueForKeyNotFound instead. Load and save failures pass their code and
 * error through Fetch.
 */
using UnityEngine;
using System.Collections;
using PlayerIOClient;
using System.Collections.Generic;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.Friends
{

	internal class ZJobFriendInviteChangeStatus : ZPlayerIoJobParallel<ZPlayerIoAns>
	{
		private Client _client;
		private ZFriendInviteInfo _info;
		private string _key;

		public ZJobFriendInviteChangeStatus(Client client, ZFriendInviteInfo info)
		{	_client = client;
			_info = info;
			_key = ZPlayerIoDbUtility.KeyTableFriendInvite(_info.sender, _info.receiver);
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoChangeStatus, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
		{ 
			ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoChangeStatus);
			outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
		}

		private IEnumerator CoChangeStatus(object param)
		{	
			ZPlayerIoJobDbLoadKeys jobLoad = new ZPlayerIoJobDbLoadKeys(_client, "FriendInvite", new string[] { _key });
			jobLoad.Begin();
			while (!jobLoad.isFetched) yield return null;
			
			ZPlayerIoAns ans;
			if (!jobLoad.isSuccessful)
				ans = new ZPlayerIoAns(jobLoad.ans.code, jobLoad.ans.error);
			else
			{   IDictionary<string, DatabaseObject> objects = jobLoad.ans.dbObjects;
				// An empty result and a result without the key both answer ValueForKeyNotFound.
				if (objects != null && objects.Count > 0)
				{   if (objects.ContainsKey(_key))
					{	DatabaseObject dbObject = objects[_key];
						// The status is stored as its enum name, the form that ZFriendInviteInfo's
						// string constructor parses back.
						dbObject.Set("status", _info.status.ToString());
						dbObject.Set("time", _info.sTime);
						ZPlayerIoJobDbSaveObject dbSave = new ZPlayerIoJobDbSaveObject(dbObject);
						dbSave.Begin();
						while (!dbSave.isFetched) yield return null;
						if (!dbSave.isSuccessful)
							ans = new ZPlayerIoAns(dbSave.ans.code, dbSave.ans.error);
						else
							ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
					}
					else
						ans = new ZPlayerIoAns(ZPlayerIoAnsCode.ValueForKeyNotFound, null);
				}
				else
					ans = new ZPlayerIoAns(ZPlayerIoAnsCode.ValueForKeyNotFound, null);
			}
			Fetch(ans);
		}
	}
}

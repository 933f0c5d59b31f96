/*
 * Either confirms a pending invite or sends a new one, depending on whether the other player has
 * already invited the current one. The fiber loads the invite keyed (receiver, current). If it
 * exists, the fiber deletes that invite, runs ZJobFriendAdd and answers confirmed. Otherwise it
 * loads or creates the invite keyed (current, receiver), fills in sender, receiver, UTC time and
 * invited status, saves it and answers sended. Each sub-job is yielded through BeginAndWaitJob
 * before its result is read, and the first failure answers unknown with that job's code and error.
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

	internal class ZJobFriendInviteSendOrConfirm : ZPlayerIoJobParallel<ZJobFriendInviteSendOrConfirm.Ans>
	{
		private Client _client;
		private string _currentId;
		private string _receiverId;
		
		public ZJobFriendInviteSendOrConfirm(Client client, string playerCurrentId, string playerReceiverId)
		{	_client = client;
			_currentId = playerCurrentId;
			_receiverId = playerReceiverId;
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoSendOrConfirm, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZJobFriendInviteSendOrConfirm.Ans outAns, ref ZIJob restoringJob)
		{ 
			ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoSendOrConfirm);
			outAns = new ZJobFriendInviteSendOrConfirm.Ans(null, Ans.Status.unknown, ZPlayerIoAnsCode.UnknownError, null);
		}
		
		private IEnumerator CoSendOrConfirm(object param)
		{
			Ans localAns = null;
			// Receiver comes first: this is the key of an invite the other player sent to the
			// current one.
			string key = ZPlayerIoDbUtility.KeyTableFriendInvite(_receiverId, _currentId);
			ZPlayerIoJobDbLoadKeys jobLoad = new ZPlayerIoJobDbLoadKeys(_client, "FriendInvite", new string[] { key });
			yield return BeginAndWaitJob(jobLoad);
			if (!jobLoad.isSuccessful)
				localAns = new Ans(null, Ans.Status.unknown, jobLoad.ans.code, jobLoad.ans.error);
			else
			{
				IDictionary<string, DatabaseObject> dbObjects = jobLoad.ans.dbObjects;
				// A key that is present but mapped to null counts as no invite, so the flow falls
				// through to sending a new one.
				if (dbObjects.ContainsKey(key) && dbObjects[key] != null)
				{	// confirm friend request
						// 1) delete invite
					ZJobFriendInviteDelete jobInviteDelete = new ZJobFriendInviteDelete(_client, _receiverId, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
					yield return BeginAndWaitJob(jobInviteDelete);
					if (!jobInviteDelete.isSuccessful)
					{	localAns = new Ans(null, Ans.Status.unknown, jobInviteDelete.ans.code, jobInviteDelete.ans.error);
					}
					else
					{	// 2) add friend to both players
						// Runs only after the invite is gone. If ZJobFriendAdd then fails, the
						// answer is unknown with its code and the invite stays deleted.
						ZJobFriendAdd jobAddFriend = new ZJobFriendAdd(_client, _currentId, _receiverId);
						yield return BeginAndWaitJob(jobAddFriend);
						if (jobAddFriend.isSuccessful)
							localAns = new Ans(_receiverId, Ans.Status.confirmed, ZPlayerIoAnsCode.Ok, null);
						else
							localAns = new Ans(null, Ans.Status.unknown, jobAddFriend.ans.code, jobAddFriend.ans.error);
					}
				}
				else
				{	// create new friend request
					// Sender comes first: the new invite goes from the current player to the
					// receiver. Because the record is loaded or created, an earlier invite in this
					// direction is overwritten with a fresh time and invited status.
					key = ZPlayerIoDbUtility.KeyTableFriendInvite(_currentId, _receiverId);
					ZPlayerIoJobDbLoadOrCreate jobInvite = new ZPlayerIoJobDbLoadOrCreate(_client, "FriendInvite", key);
					yield return BeginAndWaitJob(jobInvite);
					if (!jobInvite.isSuccessful)
						localAns = new Ans(null, Ans.Status.unknown, jobInvite.ans.code, jobInvite.ans.error);
					else
					{   DatabaseObject dbObject = jobInvite.ans.dbObject;
						dbObject.Set("sender", _currentId);
						dbObject.Set("receiver", _receiverId);
						// The time is written in ZConst.timeFormat so ZFriendInviteInfo can parse
						// it back with ParseExact.
						dbObject.Set("time", ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.ToString(ZConst.timeFormat));
						dbObject.Set("status", ZFriendInviteInfo.Status.invited.ToString());
						ZPlayerIoJobDbSaveObject dbSave = new ZPlayerIoJobDbSaveObject(dbObject);
						yield return BeginAndWaitJob(dbSave);
						if (!dbSave.isSuccessful)
							localAns = new Ans(null, Ans.Status.unknown, dbSave.ans.code, dbSave.ans.error);
						else
							localAns = new Ans(_receiverId, Ans.Status.sended, ZPlayerIoAnsCode.Ok, null);
					}
				}
			}
			Fetch(localAns);
		}

		public class Ans : ZPlayerIoAns
		{
			private Status _status;
			private string _friend;
			public Ans(string playerFriend, Status inviteStatus, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) : base(code, error) 
			{	_friend = playerFriend;
				_status = inviteStatus;
			}

			public Status status { get { return _status; } }
			public string friend { get { return _friend; } }
			/// <summary>
			/// confirmed goes with a friendship that was added, sended with a new invite that was
			/// stored, and unknown with every failure.
			/// </summary>
			public enum Status { confirmed, sended, unknown }
		}					   
	}
}

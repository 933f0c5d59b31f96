/*
 * Deletes the friend invite keyed by sender and receiver from the "FriendInvite" table. The fiber
 * runs one delete-keys job and answers Ok when it succeeds, otherwise it answers with the delete
 * job's code and error. A force-fetch ends the fiber and answers UnknownError.
 */
using UnityEngine;
using System.Collections;
using PlayerIOClient;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.Friends
{
	internal class ZJobFriendInviteDelete : ZPlayerIoJobParallel<ZPlayerIoAns>
	{
		private Client _client;
		private string _sender;
		private string _receiver;

		public ZJobFriendInviteDelete(Client client, string sender, string receiver)
		{	_client = client;
			_sender = sender;
			_receiver = receiver;
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoDeleteInvite, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu)
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoDeleteInvite);
			outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
		}

		private IEnumerator CoDeleteInvite(object param)
		{
			// Sender goes first, the order ZJobFriendInviteSendOrConfirm uses when it creates an
			// invite, so (a, b) and (b, a) name invites sent in opposite directions.
			string key = ZPlayerIoDbUtility.KeyTableFriendInvite(_sender, _receiver);
			ZPlayerIoJobDbDeleteKeys jobDelete = new ZPlayerIoJobDbDeleteKeys(_client, "FriendInvite", new string[] { key });
			jobDelete.Begin();
			while (!jobDelete.isFetched) yield return null;
			
			ZPlayerIoAns ans;
			if (!jobDelete.isSuccessful)
				ans = new ZPlayerIoAns(jobDelete.ans.code, jobDelete.ans.error);
			else
				ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
			Fetch(ans);
		}
	}
}

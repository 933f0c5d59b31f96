/*
 * Finds a player id by email. The fiber loads up to 100 "PlayerInfo" objects from the "email"
 * index that match the given address, then answers with the key of the first one as friendId. A
 * load failure passes its code and error on, and no match answers ValueForKeyNotFound with a null
 * id.
 */
using UnityEngine;
using System.Collections;
using TalmeTro.PlayerIo;
using PlayerIOClient;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;


namespace TalmeTro.Friends
{
	internal class ZJobFriendFind : ZPlayerIoJobParallel<ZJobFriendFind.Ans>
	{
		private Client _client;
		private string _email;

		public ZJobFriendFind(Client client, string friendEmail)
		{	_client = client;
			_email = friendEmail;
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoFindPlayer, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZJobFriendFind.Ans outAns, ref ZIJob restoringJob)
		{ 
			ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoFindPlayer);
			// The answer is UnknownError whatever ansCode was passed in.
			outAns = new ZJobFriendFind.Ans(null, ZPlayerIoAnsCode.UnknownError, null);
		}

		private IEnumerator CoFindPlayer(object param)
		{
			Ans ans = null;
			
			object[] fields = {_email};
			ZPlayerIoJobDbLoadRange jobLoad = new ZPlayerIoJobDbLoadRange(_client, "PlayerInfo", "email", fields, null, null, 100);
			jobLoad.Begin();
			while (!jobLoad.isFetched) yield return null;
			
			if (!jobLoad.isSuccessful)
				ans = new Ans(null, jobLoad.ans.code, jobLoad.ans.error);
			else
			{   DatabaseObject[] objects = jobLoad.ans.dbObjects;
				if (objects != null && objects.Length > 0)
				{   string friend = objects[0].Key; 
					ans = new Ans(friend, ZPlayerIoAnsCode.Ok, null);
				}
				else
					ans = new Ans(null, ZPlayerIoAnsCode.ValueForKeyNotFound, null);
			}
			Fetch(ans);
		}

		public class Ans : ZPlayerIoAns
		{
			public string friendId;
			public Ans(string playerId, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) : base(code, error) 
			{	friendId = playerId;
			}
		}
	}
}

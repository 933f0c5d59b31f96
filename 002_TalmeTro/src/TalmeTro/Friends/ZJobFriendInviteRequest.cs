/*
 * Lists friend invites that involve the current player. Type.forme searches the "receiver" index
 * for invites received; Type.my searches "sender" for invites sent. The fiber loads up to 1000
 * "FriendInvite" objects whose index field equals the lowercased id and turns each into a
 * ZFriendInviteInfo from its stored strings. An empty match answers Ok with an empty list, and a
 * failed load answers with a null list.
 */
using UnityEngine;
using System.Collections;
using PlayerIOClient;
using System.Collections.Generic;
using TalmeTro.PlayerIo;
using TalmeTro;
using System;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.Friends
{

	internal class ZJobFriendInviteRequest : ZPlayerIoJobParallel<ZJobFriendInviteRequest.Ans>
	{
		private Client _client;
		private Type _type;
		private string _currentId;

		public ZJobFriendInviteRequest(Client client, string currentId, Type invitesType)
		{	_client = client;
			// The id is lowercased before it is used as the index value, and a null id throws
			// NullReferenceException here.
			_currentId = currentId.ToLower();
			_type = invitesType;
		}

		protected override void DoBegin()
		{	ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoGetAllInvites, null);
		}

		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZJobFriendInviteRequest.Ans outAns, ref ZIJob restoringJob)
		{ 
			ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(CoGetAllInvites);
			outAns = new ZJobFriendInviteRequest.Ans(null, ZPlayerIoAnsCode.UnknownError, null);
		}

		private IEnumerator CoGetAllInvites(object param)
		{
			string index = _type == Type.forme ? "receiver" : "sender";
			object[] fields = {_currentId};
			ZPlayerIoJobDbLoadRange jobLoad = new ZPlayerIoJobDbLoadRange(_client, "FriendInvite", index, fields, null, null, 1000);
			jobLoad.Begin();
			while (!jobLoad.isFetched) yield return null;
			
			Ans ans;
			if (!jobLoad.ans.isSuccessful)
				ans = new Ans(null, jobLoad.ans.code, jobLoad.ans.error);
			else
			{   DatabaseObject[] objects = jobLoad.ans.dbObjects;
				List<ZFriendInviteInfo> invites = new List<ZFriendInviteInfo>();
				if (objects != null && objects.Length > 0)
					foreach (var obj in objects)
					{	ZFriendInviteInfo info = new ZFriendInviteInfo(obj.GetString("sender"),
																		obj.GetString("receiver"),
																		obj.GetString("time"),
																		obj.GetString("status"));
						invites.Add(info);
					}
				ans = new Ans(invites, ZPlayerIoAnsCode.Ok, null);
			}
			Fetch(ans);
		}

		public class Ans : ZPlayerIoAns
		{
			public List<ZFriendInviteInfo> players;
			public Ans(List<ZFriendInviteInfo> players, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) : base(code, error) 
			{	this.players = players;
			}
		}

		public enum Type { forme, my }
	}
}

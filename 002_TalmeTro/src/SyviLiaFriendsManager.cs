/*
 * Keeps the menu friend count in step with server data. After load it listens on the shared event
 * dispatcher. A friend request status change, or a profile change while a non-guest player is
 * logged in, starts a fresh count query. A retrieved friend list forwards its count directly. Each
 * query is a coroutine around one ZGDfiMenuJobGetFriendCount held in _jobGetFriendCount. Starting
 * a new query first stops the old one, so only the latest result is announced through
 * eventFriendCountChange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Global;
using TalmeTro;
using JalriNor.Global.Messaging;
using JalriNor.Skeleton;
using TalmeTro.Friends;

public class SyviLiaFriendsManager : ZScriptGlob<SyviLiaFriendsManager>
{   private ZGDfiMenuJobGetFriendCount _jobGetFriendCount;

	public SyviLiaFriendsManager() : base() { }

	protected override void DoPostLoad()
	{	ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendRequestStatusChange += OnFriendRequestStatusChange;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendListRetrieve += OnFriendListRetrieve;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
	}

	private void OnFriendRequestStatusChange(string playerId) 
	{ StartGetFriendCount(); 
	}

	private void OnFriendListRetrieve(int friendCount)
	{ if (friendCount != -1)
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendCountChange(friendCount); 
	}

	private void OnProfileChanged(TalmeTro.ZProfile profile)
	{ if (ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isLogIn && !ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest)
		StartGetFriendCount();
	}

	private void StartGetFriendCount()
	{ 
		// Clear the last query
		StopQuery();

		// The coroutine is started by name; StopAllCoroutines in StopQuery ends it when the next
		// query begins.
		StartCoroutine("CoGetFriendCount");
	}

	private void StopQuery()
	{ if (_jobGetFriendCount != null && _jobGetFriendCount.isBegun)
		  _jobGetFriendCount.ForceFetch(false);
		_jobGetFriendCount = null;

		if (this != null)  // If Unity object is Destroyed then we don't want to run coroutines on it.
			StopAllCoroutines();
	}

	private IEnumerator CoGetFriendCount()
	{ 
		// Guest flag and player id are read once, when the query starts, so a login change during
		// a query only affects the next query.
		bool isGuest = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest;
		string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;
	
		_jobGetFriendCount = new ZGDfiMenuJobGetFriendCount(isGuest, playerId);
		_jobGetFriendCount.Begin();
	
		while (!_jobGetFriendCount.isFetched)  yield return null;
		// A failed job raises no event, so listeners keep the last count they were given.
		if (_jobGetFriendCount.isSuccessful)
		{	int friendCount = _jobGetFriendCount.ans.friendCount;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendCountChange(friendCount);
		}
	}

}

/*
 * Keeps a friend-request count current by running a fetch job in a coroutine and publishing the
 * result through the dispatcher's eventFriendRequestCountChange. After DoPostLoad subscribes to
 * three dispatcher events, any of these restarts the fetch: a request status change, a profile
 * change while logged in as a non-guest, or ForceStartGetRequestCount. StopQuery always runs
 * first, so at most one job and coroutine are live. A retrieved request list is forwarded only
 * when its count is not -1.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Model;
using JalriNor.Skeleton;

class ZGDfiFriendRequestManager : ZScriptGlob<ZGDfiFriendRequestManager> 
{	
	#region Private members	
	private ZGDfiMenuJobGetRequestsCount _jobGetRequestsCount;

	#endregion
	
	#region Constructors

	public ZGDfiFriendRequestManager() : base() 
	{
	}

	#endregion

	#region Unity/MonoBehaviour functions

	private void OnDestroy()
	{
		// Unsubscribe only when a dispatcher instance still exists.
		if (ZGDfiEventDispatcher.hasInstance)
		{
			ZGDfiEventDispatcher.sharedInstance.eventFriendRequestStatusChange -= OnFriendRequestStatusChange;
			ZGDfiEventDispatcher.sharedInstance.eventFriendRequestListRetrieve -= OnFriendRequestListRetrieve;
			ZGDfiEventDispatcher.sharedInstance.eventProfileChanged -= OnProfileChanged;
		}
	}	
	
	#endregion

	#region Messages
	
	protected override void DoPostLoad()
    {
		ZGDfiEventDispatcher.sharedInstance.eventFriendRequestStatusChange += OnFriendRequestStatusChange;
		ZGDfiEventDispatcher.sharedInstance.eventFriendRequestListRetrieve += OnFriendRequestListRetrieve;
		ZGDfiEventDispatcher.sharedInstance.eventProfileChanged += OnProfileChanged;
    }

	public void ForceStartGetRequestCount()
	{
		StartGetRequestsCount();
	}

	#endregion

	#region Event Listeners

	private void StartGetRequestsCount()
	{
		// Cancels any running fetch so that only the newest query can publish a count.
		StopQuery();		
		StartCoroutine("CoGetRequestsCount");
	}

	private void OnFriendRequestStatusChange(string playerId)
	{
		StartGetRequestsCount();
	}

	private void OnFriendRequestListRetrieve(int requestCount)
	{
		// A count of -1 is not published.
		if (requestCount != -1)
		{
			ZGDfiEventDispatcher.sharedInstance.eventFriendRequestCountChange(requestCount);
		}		
	}

	private void OnProfileChanged(TalmeTro.ZProfile profile)
	{
		if (ZGDfiLoginManager.sharedInstance.isLogIn && !ZGDfiLoginManager.sharedInstance.isGuest)
		{
			StartGetRequestsCount();
		}
	}

	#endregion


	#region Private Methods
	
	private void StopQuery()
	{
		// Only a job that has begun is force-fetched, but the reference is cleared in every case.
		if (_jobGetRequestsCount != null && _jobGetRequestsCount.isBegun)
		{
			_jobGetRequestsCount.ForceFetch (false);
		}
		_jobGetRequestsCount = null;
		
		if (this != null)
		{
			StopAllCoroutines();
		}
	}

	private IEnumerator CoGetRequestsCount()
	{
		bool isGuest = ZGDfiLoginManager.sharedInstance.isGuest;
		string playerId = ZGDfiLoginManager.sharedInstance.playerId;
		_jobGetRequestsCount = new ZGDfiMenuJobGetRequestsCount(isGuest, playerId);
		_jobGetRequestsCount.Begin();
		// Polls once per frame until the job reports fetched. A failed job publishes nothing.
		while (!_jobGetRequestsCount.isFetched)
			yield return null;

		if (_jobGetRequestsCount.isSuccessful)
		{
			int requestCount = _jobGetRequestsCount.ans.requestCount;
			ZGDfiEventDispatcher.sharedInstance.eventFriendRequestCountChange (requestCount);				
		}
	}

	#endregion
}

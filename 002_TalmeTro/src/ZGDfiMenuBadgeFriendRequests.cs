/*
 * Shows the number of pending friend requests. The count comes from the dispatcher's
 * eventFriendRequestCountChange, not from pushes. DoStart hides the container until a count
 * arrives and then subscribes. OnDestroy unsubscribes, but only if the dispatcher still exists. A
 * count of 0 hides the container and a count of 3 shows "3".
 */
using JalriNor.Skeleton;

internal class ZGDfiMenuBadgeFriendRequests : ZGDfiMenuBadge
{
	private ZGDfiLabel _label;

	private UnityEngine.Transform _trContainer;

	private int _requestCount;

	private int requestCount
	{
		get
		{
			return _requestCount;
		}
		set
		{
			_requestCount = value;
			_label.text = string.Format("{0}", _requestCount);
			_trContainer.gameObject.SetActive(_requestCount > 0);
		}
	}

	protected override void DoStart()
	{
		_label = base.transform.Find("container_badge/lbl_badge").GetComponent<ZGDfiLabel>();
		_trContainer = base.transform.Find("container_badge");
		_trContainer.gameObject.SetActive(false);
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendRequestCountChange += OnFriendRequestCountChange;
	}

	protected void OnDestroy()
	{
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendRequestCountChange -= OnFriendRequestCountChange;
		}
	}

	private void OnFriendRequestCountChange(int requestCount)
	{
		// A destroyed Unity object compares equal to null, so an event that arrives after
		// destruction does not touch the label.
		if (this != null)
		{
			this.requestCount = requestCount;
		}
	}
}

/*
 * Sends the platform's 2D position and direction over the network each time a move begins, using a
 * sender that exists only between DoBegin and DoEnd.
 */
using System.Collections;
using UnityEngine;

internal class ZGDfiDmPlatformMaster : ZGDfiDmPlatformLocal
{
	private ZGDfiNetworkSender _sender;

	public ZGDfiDmPlatformMaster(ZGDfiDriver driver, ZGDfiPlatform platform)
		: base(driver, platform)
	{
	}

	protected override void DoBegin()
	{
		platform.eventMoveBegin += OnPlatformMoveBegin;
		_sender = new ZGDfiNetworkSenderSimple("platform", 30, true);
		base.DoBegin();
	}

	protected override void DoEnd()
	{
		// Unsubscribing before disposing keeps later move events from reaching a disposed or null
		// sender.
		platform.eventMoveBegin -= OnPlatformMoveBegin;
		_sender.Dispose();
		_sender = null;
		base.DoEnd();
	}

	private void OnPlatformMoveBegin(ZGDfiPlatform platform)
	{
		Hashtable hashtable = new Hashtable();
		// The cast to Vector2 drops z, and the position comes from base.platform rather than the
		// handler's argument.
		ZGDfiGpNetworkUtility.SerializePositionInWorld((Vector2)base.platform.transform.position, hashtable);
		ZGDfiGpNetworkUtility.SerializeDirWay(base.platform.direction, hashtable);
		_sender.SendEvent(hashtable);
	}
}

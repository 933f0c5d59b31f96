/*
 * Queues localized strings and shows them one at a time by instantiating messagePrefab under this
 * panel. Update releases at most one message per frame, and only after messageShowInterval seconds
 * have passed since the last one was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

public class ZGDfiHudMessagePanel : MonoBehaviour
{
	public GameObject messagePrefab;

	private float _lastShowTime;

	public float messageShowInterval = 2f;

	private Queue<ZGDfiLocalizedString> _messagesQueue = new Queue<ZGDfiLocalizedString>();

	private void Update()
	{
		// _lastShowTime starts at 0, so the first message waits until Time.time exceeds the
		// interval. With an interval of 2 and a last show at 5.0, the next message appears once
		// the time passes 7.0.
		bool isIntervalPassed = Time.time > _lastShowTime + messageShowInterval;
		if (isIntervalPassed && _messagesQueue.Count > 0)
		{
			ZGDfiLocalizedString text = _messagesQueue.Dequeue();
			ShowMessage(text);
			_lastShowTime = Time.time;
		}
	}

	public void Enqueue(ZGDfiLocalizedString message)
	{
		_messagesQueue.Enqueue(message);
	}

	public void ShowMessage(ZGDfiLocalizedString text)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(messagePrefab);
		gameObject.transform.parent = base.transform;
		gameObject.transform.LocalReset();
		ZGDfiHudMessage message = gameObject.GetComponent<ZGDfiHudMessage>();
		message.SetLocalizedText(text);
	}
}

/*
 * Queues localized messages and shows them one at a time, at most one per messageShowInterval
 * seconds. Each message becomes a new instance of messagePrefab parented to this object. Enqueue
 * only buffers, and Update dequeues once the interval since the last show has passed. ShowMessage
 * displays immediately, bypassing both the queue and the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.UnityAux;

public class ZGDfiMessagePanel : MonoBehaviour
{
    public GameObject messagePrefab;
    public float messageShowInterval = 2.0f;

    float _lastShowTime;

    Queue<ZGDfiLocalizedString> _messagesQueue = new Queue<ZGDfiLocalizedString>();

    void Update()
    {
        // _lastShowTime starts at 0, so with a 2-second interval the first message waits until
        // Time.time passes 2.
        bool shouldShowMessage = (Time.time > (_lastShowTime + messageShowInterval));

        if (shouldShowMessage && _messagesQueue.Count > 0) {
            ZGDfiLocalizedString message = _messagesQueue.Dequeue();
            ShowMessage(message);

            _lastShowTime = Time.time;
        }
    }

    public void Enqueue(ZGDfiLocalizedString message)
    {
        _messagesQueue.Enqueue(message);
    }

    public void ShowMessage(ZGDfiLocalizedString text)
    {
        GameObject containerGo = (GameObject)Instantiate(messagePrefab);

        containerGo.transform.parent = transform;
        containerGo.transform.LocalReset();

        ZGDfiMessage message = containerGo.GetComponent<ZGDfiMessage>();
        message.SetLocalizedText(text);
    }
}

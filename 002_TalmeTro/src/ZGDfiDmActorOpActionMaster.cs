/*
 * Relays the actor's action events to its copies. DoBegin subscribes handlers to synchronous
 * begins, asynchronous begins and asynchronous ends, and opens one sender for each, keyed by the
 * actor's slot; DoEnd unsubscribes all three and disposes their senders. Each handler sends a
 * Hashtable holding the action name. A synchronous begin also carries the master strategy's active
 * mode type.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Sends action starts and ends on codes 8, 9 and 10. ZGDfiDmActorOpActionSlave on the same slot
/// reads them.
/// </summary>
class ZGDfiDmActorOpActionMaster : ZGDfiDmActor
{
    ZGDfiNetworkSender _senderActionSyncBegin;
    ZGDfiNetworkSender _senderActionAsyncBegin;
    ZGDfiNetworkSender _senderActionAsyncEnd;

    public ZGDfiDmActorOpActionMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectAction.eventActionSyncBegin += OnActionSyncBegin;
        actor.aspectAction.eventActionAsyncBegin += OnActionAsyncBegin;
        actor.aspectAction.eventActionAsyncEnd += OnActionAsyncEnd;

        _senderActionSyncBegin = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 8, true);
        _senderActionAsyncBegin = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 9, true);
        _senderActionAsyncEnd = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 10, true);
    }

    protected override void DoEnd()
    {
        actor.aspectAction.eventActionSyncBegin -= OnActionSyncBegin;
        actor.aspectAction.eventActionAsyncBegin -= OnActionAsyncBegin;
        actor.aspectAction.eventActionAsyncEnd -= OnActionAsyncEnd;

        _senderActionSyncBegin.Dispose();
        _senderActionSyncBegin = null;
        _senderActionAsyncBegin.Dispose();
        _senderActionAsyncBegin = null;
        _senderActionAsyncEnd.Dispose();
        _senderActionAsyncEnd = null;
    }

    /// <summary>
    /// The mode type is read at the moment the action begins. The slave puts it into the order
    /// context it builds from code 8, so the copy runs the action in the same mode.
    /// </summary>
    void OnActionSyncBegin(string actionName)
    {
        Hashtable table = new Hashtable();

        // The actor's strategy must be a ZGDfiActorStrategyMaster, or this cast throws.
        ZGDfiActorStrategyMaster strategyMaster = (ZGDfiActorStrategyMaster)actor.strategy;
        ZGDfiGpNetworkUtility.SerializeMasterMode(strategyMaster.activeMode.type, table);
        ZGDfiGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionSyncBegin.SendEvent(table);
    }

    /// <summary>
    /// Async begins and ends carry only the name; the slave calls the matching aspect method
    /// directly instead of queuing an order.
    /// </summary>
    void OnActionAsyncBegin(string actionName)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionAsyncBegin.SendEvent(table);
    }

    void OnActionAsyncEnd(string actionName)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionAsyncEnd.SendEvent(table);
    }
}

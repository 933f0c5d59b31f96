/*
 * Replays the master's action messages on this copy. The receivers on codes 8, 9 and 10 share one
 * handler that switches on the event code. DoBegin creates them and DoEnd disposes them.
 */
using System;
using System.Collections;

using UnityEngine;

class ZGDfiDmActorOpActionSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverActionSyncBegin;
    ZGDfiNetworkReceiver _receiverActionAsyncBegin;
    ZGDfiNetworkReceiver _receiverActionAsyncEnd;

    public ZGDfiDmActorOpActionSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverActionSyncBegin = new ZGDfiNetworkReceiver(slotIndex.ToString(), 8, OnClientEvent);
        _receiverActionAsyncBegin = new ZGDfiNetworkReceiver(slotIndex.ToString(), 9, OnClientEvent);
        _receiverActionAsyncEnd = new ZGDfiNetworkReceiver(slotIndex.ToString(), 10, OnClientEvent);
    }

    protected override void DoEnd()
    {
        _receiverActionSyncBegin.Dispose();
        _receiverActionSyncBegin = null;
        _receiverActionAsyncBegin.Dispose();
        _receiverActionAsyncBegin = null;
        _receiverActionAsyncEnd.Dispose();
        _receiverActionAsyncEnd = null;
    }

    /// <summary>
    /// On each update, ends the pool's action order once it is marked used. With no order, or an
    /// unused one, nothing happens.
    /// </summary>
    protected override void DoUpdate()
    {
        if (actor.orderPool.orderAction != null && actor.orderPool.orderAction.isUsed)
        {
            actor.orderPool.orderAction.End();
        }
    }

    void OnClientEvent(int clientNr, byte eventCode, Hashtable data)
    {
        string actionName = ZGDfiGpNetworkUtility.DeserializeActionName(data);
        // The name is read before the switch because every code carries it. Any code other than 8,
        // 9 or 10 does nothing.
        switch (eventCode)
        {
            // A synchronous begin becomes an Action order carrying the name and the master's mode.
            // It goes through the order pool rather than being started on the aspect directly.
            case 8:
                ZGDfiOrder.ContextAction context = new ZGDfiOrder.ContextAction();
                context.actionName = actionName;
                context.modeType = ZGDfiGpNetworkUtility.DeserializeMasterMode(data);
                actor.orderPool.TakeNewOrder(new ZGDfiOrder(ZGDfiOrder.Type.Action, context));
                break;

            case 9:
                actor.aspectAction.BeginActionAsync(actionName);
                break;

            case 10:
                actor.aspectAction.EndActionAsync(actionName);
                break;
        }
    }
}

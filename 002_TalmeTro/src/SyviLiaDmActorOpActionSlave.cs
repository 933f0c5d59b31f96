using System;
using System.Collections;

using UnityEngine;

class SyviLiaDmActorOpActionSlave : SyviLiaDmActor
{
    SyviLiaNetworkReceiver _receiverActionSyncBegin;
    SyviLiaNetworkReceiver _receiverActionAsyncBegin;
    SyviLiaNetworkReceiver _receiverActionAsyncEnd;

    public SyviLiaDmActorOpActionSlave(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverActionSyncBegin = new SyviLiaNetworkReceiver(slotIndex.ToString(), 8, OnClientEvent);
        _receiverActionAsyncBegin = new SyviLiaNetworkReceiver(slotIndex.ToString(), 9, OnClientEvent);
        _receiverActionAsyncEnd = new SyviLiaNetworkReceiver(slotIndex.ToString(), 10, OnClientEvent);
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
    /// An action order that has been used is ended on the next update instead of being left running
    /// on the copy.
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
        string actionName = SyviLiaGpNetworkUtility.DeserializeActionName(data);
        // Code 8 becomes a queued action order with the sender's mode. Codes 9 and 10 start and
        // stop the named action directly. Any other code is ignored.
        switch (eventCode)
        {
            case 8:
                SyviLiaOrder.ContextAction context = new SyviLiaOrder.ContextAction();
                context.actionName = actionName;
                context.modeType = SyviLiaGpNetworkUtility.DeserializeMasterMode(data);
                actor.orderPool.TakeNewOrder(new SyviLiaOrder(SyviLiaOrder.Type.Action, context));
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

using System.Collections;

using UnityEngine;

/// <summary>
/// Sends action starts and ends on codes 8, 9 and 10. SyviLiaDmActorOpActionSlave on the same slot
/// reads them.
/// </summary>
class SyviLiaDmActorOpActionMaster : SyviLiaDmActor
{
    SyviLiaNetworkSender _senderActionSyncBegin;
    SyviLiaNetworkSender _senderActionAsyncBegin;
    SyviLiaNetworkSender _senderActionAsyncEnd;

    public SyviLiaDmActorOpActionMaster(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectAction.eventActionSyncBegin += OnActionSyncBegin;
        actor.aspectAction.eventActionAsyncBegin += OnActionAsyncBegin;
        actor.aspectAction.eventActionAsyncEnd += OnActionAsyncEnd;

        _senderActionSyncBegin = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 8, true);
        _senderActionAsyncBegin = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 9, true);
        _senderActionAsyncEnd = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 10, true);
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

    void OnActionSyncBegin(string actionName)
    {
        Hashtable table = new Hashtable();

        // The actor's strategy must be a SyviLiaActorStrategyMaster, or this cast throws.
        SyviLiaActorStrategyMaster strategyMaster = (SyviLiaActorStrategyMaster)actor.strategy;
        // Only synchronous starts carry the active mode, because the copy rebuilds them as an
        // action order with that mode.
        SyviLiaGpNetworkUtility.SerializeMasterMode(strategyMaster.activeMode.type, table);
        SyviLiaGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionSyncBegin.SendEvent(table);
    }

    void OnActionAsyncBegin(string actionName)
    {
        Hashtable table = new Hashtable();
        SyviLiaGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionAsyncBegin.SendEvent(table);
    }

    void OnActionAsyncEnd(string actionName)
    {
        Hashtable table = new Hashtable();
        SyviLiaGpNetworkUtility.SerializeActionName(actionName, table);

        _senderActionAsyncEnd.SendEvent(table);
    }
}

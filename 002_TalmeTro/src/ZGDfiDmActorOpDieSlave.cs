/*
 * On this copy, takes a Die order from each code 23 message that ZGDfiDmActorOpDieMaster sends for
 * the same slot. The order is rebuilt from the sent context rather than from local health events.
 */
using System;
using System.Collections;

using UnityEngine;

class ZGDfiDmActorOpDieSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverDie;

    public ZGDfiDmActorOpDieSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverDie = new ZGDfiNetworkReceiver(slotIndex.ToString(), 23, OnClientEventDie);
    }

    protected override void DoEnd()
    {
        _receiverDie.Dispose();
        _receiverDie = null;
    }

    void OnClientEventDie(int clientNr, byte eventCode, Hashtable data)
    {
        ZGDfiOrder.ContextDie context = ZGDfiGpNetworkUtility.DeserializeOrderContextDie(data);
        ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Die, context);
        actor.orderPool.TakeNewOrder(order);
    }
}

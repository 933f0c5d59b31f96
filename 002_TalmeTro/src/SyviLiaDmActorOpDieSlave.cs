using System;
using System.Collections;

using UnityEngine;

class SyviLiaDmActorOpDieSlave : SyviLiaDmActor
{
    SyviLiaNetworkReceiver _receiverDie;

    public SyviLiaDmActorOpDieSlave(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverDie = new SyviLiaNetworkReceiver(slotIndex.ToString(), 23, OnClientEventDie);
    }

    protected override void DoEnd()
    {
        _receiverDie.Dispose();
        _receiverDie = null;
    }

    void OnClientEventDie(int clientNr, byte eventCode, Hashtable data)
    {
        // The copy queues a Die order built from the hitter and death-zone flag sent on code 23.
        SyviLiaOrder.ContextDie context = SyviLiaGpNetworkUtility.DeserializeOrderContextDie(data);
        SyviLiaOrder order = new SyviLiaOrder(SyviLiaOrder.Type.Die, context);
        actor.orderPool.TakeNewOrder(order);
    }
}

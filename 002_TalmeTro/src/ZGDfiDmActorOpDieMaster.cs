/*
 * Adds to the local death handling a broadcast on code 23, which ZGDfiDmActorOpDieSlave reads:
 * each Die order's context is serialized and sent. The base DoBegin and DoEnd run before the
 * sender is created or disposed.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorOpDieMaster : ZGDfiDmActorOpDieLocal
{
    ZGDfiNetworkSender _senderDie;

    public ZGDfiDmActorOpDieMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        base.DoBegin();

        _senderDie = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 23, true);
    }

    protected override void DoEnd()
    {
        base.DoEnd();

        _senderDie.Dispose();
        _senderDie = null;
    }

    protected override void DoProduceOrder(ZGDfiOrder order)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeOrderContextDie(order.contextAsDie, table);

        _senderDie.SendEvent(table);
    }
}

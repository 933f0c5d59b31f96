/*
 * Handles hits reported over the network on code 16 for this actor's slot. Each one becomes a Hit
 * order, applies its damage and rage to the actor, and is then acknowledged on code 17 with the
 * reporting client's number. The receiver and sender are created in DoBegin and disposed in DoEnd.
 */
using ZGDf;
using JalriNor.Skeleton;

internal class ZGDfiDmActorOpTakeHitMaster : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverHitTake;
    ZGDfiNetworkSender _senderHitAccept;

    public ZGDfiDmActorOpTakeHitMaster(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }

    protected override void DoBegin()
    {
        _receiverHitTake = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            16,
            OnClientEvent);
        _senderHitAccept = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 17, true);
    }

    protected override void DoEnd()
    {
        _receiverHitTake.Dispose();
        _receiverHitTake = null;
        _senderHitAccept.Dispose();
        _senderHitAccept = null;
    }

    void OnClientEvent(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        // Set order.
        var ctxHit = ZGDfiGpNetworkUtility.DeserializeOrderContextHit(data);
        var order = new ZGDfiOrder(ZGDfiOrder.Type.Hit, ctxHit);
        actor.orderPool.TakeNewOrder(order);

        // Handle health.
        actor.aspectHealth.HandleDamage(ctxHit.damage, ctxHit.ownerActor);

        // Handle rage.
        actor.aspectRage.AddRage(ctxHit.dRage);

        // Send.
        var hashLocal = new System.Collections.Hashtable();
        // The acknowledgement carries only the client number passed to this handler, so the reply
        // names which client's hit was accepted.
        ZGDfiGpNetworkUtility.SerializeHittedClientNr(clientNr, hashLocal);

        _senderHitAccept.SendEvent(hashLocal);
    }
}

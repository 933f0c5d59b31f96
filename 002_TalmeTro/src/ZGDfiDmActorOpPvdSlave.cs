/*
 * Turns each network event received on code 4 for this actor's slot into a Pvd order carrying
 * position, velocity, direction, landing and mode data, and hands it to the actor's order pool.
 * The receiver exists between DoBegin and DoEnd, and DoUpdate ends the latest such order once it
 * reports isUsed.
 */
using ZGDf;
using JalriNor.Skeleton;

internal class ZGDfiDmActorOpPvdSlave : ZGDfiDmActor
{
    ZGDfiOrder _curOrderPvd;
    ZGDfiNetworkReceiver _receiverPvd;

    public ZGDfiDmActorOpPvdSlave(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) {}

    protected override void DoBegin()
    {
        _receiverPvd = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            4,
            OnClientEvent);
    }

    protected override void DoEnd()
    {
        _receiverPvd.Dispose();
        _receiverPvd = null;
    }

    protected override void DoUpdate()
    {
        // Clearing the field after End means a used order is ended once, and later updates skip
        // it.
        if (_curOrderPvd != null && _curOrderPvd.isUsed)
        {
            _curOrderPvd.End();
            _curOrderPvd = null;
        }
    }

    void OnClientEvent(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        var ctx = new ZGDfiOrder.ContextPvd();
        ctx.positionInWorld = ZGDfiGpNetworkUtility.DeserializePositionInWorld(data);
        ctx.positionRevice = ZGDfiGpNetworkUtility.DeserializePositionRevice(data);
        ctx.velocity = ZGDfiGpNetworkUtility.DeserializeVelocity(data);
        ctx.direction = ZGDfiGpNetworkUtility.DeserializeDirHoriz(data);
        ctx.isLanded = ZGDfiGpNetworkUtility.DeserializeIsLanded(data);
        ctx.modeType = ZGDfiGpNetworkUtility.DeserializeMasterMode(data);

        _curOrderPvd = new ZGDfiOrder(ZGDfiOrder.Type.Pvd, ctx);
        actor.orderPool.TakeNewOrder(_curOrderPvd);
    }
}

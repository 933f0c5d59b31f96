/*
 * Sends the actor's movement state on code 4: position, revice position, velocity, horizontal
 * direction, landed flag and the master strategy's active mode. A send happens only when more than
 * _sendInterval has passed since the last one. The sender lives from DoBegin to DoEnd.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorOpPvdMaster : ZGDfiDmActor
{
    const float _sendInterval = 0.1f;

    float _lastSendTime;
    ZGDfiNetworkSender _senderPvd;

    public ZGDfiDmActorOpPvdMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _senderPvd = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 4, false);
    }

    protected override void DoEnd()
    {
        _senderPvd.Dispose();
        _senderPvd = null;
    }

    protected override void DoUpdate()
    {
        // _lastSendTime starts at zero, so the first send happens once Time.time passes 0.1. With
        // updates every 0.05 s after a send, the gaps are 0.05, then 0.10 (not greater), then
        // 0.15, so every third update sends.
        float time = Time.time - _lastSendTime;
        if (time > _sendInterval)
        {
            Hashtable table = new Hashtable();
            ZGDfiGpNetworkUtility.SerializePositionInWorld(actor.transform.position, table);
            ZGDfiGpNetworkUtility.SerializePositionRevice(actor.revicePosition, table);
            ZGDfiGpNetworkUtility.SerializeVelocity(new Vector2(actor.curVelocityX, actor.curVelocityY), table);
            ZGDfiGpNetworkUtility.SerializeDirHoriz(actor.direction, table);
            ZGDfiGpNetworkUtility.SerializeIsLanded(actor.isLanded, table);

            ZGDfiActorStrategyMaster actorStrategy = (ZGDfiActorStrategyMaster)actor.strategy;
            ZGDfiGpNetworkUtility.SerializeMasterMode(actorStrategy.activeMode.type, table);

            _senderPvd.SendEvent(table);

            _lastSendTime = Time.time;
        }
    }
}

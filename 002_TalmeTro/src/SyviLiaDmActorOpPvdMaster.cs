using System.Collections;

using UnityEngine;

class SyviLiaDmActorOpPvdMaster : SyviLiaDmActor
{
    /// <summary>
    /// Seconds between state sends, so at most about ten per second.
    /// </summary>
    const float _sendInterval = 0.1f;

    float _lastSendTime;
    SyviLiaNetworkSender _senderPvd;

    public SyviLiaDmActorOpPvdMaster(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _senderPvd = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 4, false);
    }

    protected override void DoEnd()
    {
        _senderPvd.Dispose();
        _senderPvd = null;
    }

    protected override void DoUpdate()
    {
        // _lastSendTime starts at zero, so the first send waits until Time.time passes 0.1
        // seconds. Because the test is strictly greater, a frame landing exactly on the interval
        // waits for the next frame.
        float time = Time.time - _lastSendTime;
        if (time > _sendInterval)
        {
            Hashtable table = new Hashtable();
            SyviLiaGpNetworkUtility.SerializePositionInWorld(actor.transform.position, table);
            SyviLiaGpNetworkUtility.SerializePositionRevice(actor.revicePosition, table);
            SyviLiaGpNetworkUtility.SerializeVelocity(new Vector2(actor.curVelocityX, actor.curVelocityY), table);
            SyviLiaGpNetworkUtility.SerializeDirHoriz(actor.direction, table);
            SyviLiaGpNetworkUtility.SerializeIsLanded(actor.isLanded, table);

            SyviLiaActorStrategyMaster actorStrategy = (SyviLiaActorStrategyMaster)actor.strategy;
            SyviLiaGpNetworkUtility.SerializeMasterMode(actorStrategy.activeMode.type, table);

            _senderPvd.SendEvent(table);

            _lastSendTime = Time.time;
        }
    }
}

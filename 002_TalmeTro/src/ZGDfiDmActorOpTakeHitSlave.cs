/*
 * Keeps an actor's hits consistent across network clients when more than one client can report a
 * hit on it. A local hit on a non-tank actor is queued as a hit order at once and broadcast on
 * event code 16. The module then waits for an accept on code 17. A remote hit that arrives during
 * the wait is held, replacing any earlier one, and is replayed when this client's own accept
 * arrives, or dropped if the accept names the client that sent it. DoBegin must run before DoEnd,
 * which disposes the channels DoBegin creates.
 */
using System.Collections;

using UnityEngine;

using ZGDfi;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;


internal class ZGDfiDmActorOpTakeHitSlave : ZGDfiDmActor
{
    #region Fields
    private ZGDfiGpModuleNetwork _moduleNetwork;

    private ZGDfiNetworkReceiver _receiverHitAccept;
    private ZGDfiNetworkReceiver _receiverHitTake;

    private ZGDfiNetworkSender _senderHitTake;

    private ZGDfiOrder.ContextHit _otherContextHit;
    /// <summary>
    /// Client that sent the held hit, so an accept from that client can discard it.
    /// </summary>
    private int? _otherHitClientNr;

    /// <summary>
    /// Set by a local hit and cleared only by this client's own accept; it decides whether a remote
    /// hit is applied at once or held.
    /// </summary>
    private bool _isWaitHitAccept;
    #endregion

    #region Constructor/Destructor
    public ZGDfiDmActorOpTakeHitSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
        _moduleNetwork = JalriNor.Skeleton.ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleNetwork>();
    }
    #endregion

    #region Abstract methods
    protected override void DoBegin()
    {
        actor.aspectHealth.eventTakeHit += OnTakeHit;

        // Both receivers use the actor's slot index as prefix, so each slot has its own hit
        // traffic; the sender shares code 16 with the take receiver.
        _receiverHitAccept = new ZGDfiNetworkReceiver(/*eventPrefix*/slotIndex.ToString(), /*eventCode*/17, OnClientEventHitAccept);
        _receiverHitTake = new ZGDfiNetworkReceiver(slotIndex.ToString(), 16, OnClientEventHitTake);

        _senderHitTake = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 16, true);
    }

    protected override void DoEnd()
    {
        actor.aspectHealth.eventTakeHit -= OnTakeHit;

        _receiverHitAccept.Dispose();
        _receiverHitAccept = null;

        _receiverHitTake.Dispose();
        _receiverHitTake = null;

        _senderHitTake.Dispose();
        _senderHitTake = null;
    }
    #endregion

    #region Event handling
    private void OnTakeHit(ZGDfiImpactHit impactHit)
    {
        // 如果不是坦克，则启动延时接受
        if (!actor.headStateMask.isTank)
        {
            // 启动临时命令，等待确认命令
            ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Hit, new ZGDfiOrder.ContextHit(impactHit));
            actor.orderPool.TakeNewOrder(order);

            // 向网络发送确认消息
            Hashtable paramData = new Hashtable();
            ZGDfiGpNetworkUtility.SerializeOrderContextHit(order.contextAsHit, paramData);
            _senderHitTake.SendEvent(paramData);

            // A remote hit held from before this local hit is discarded, so only hits arriving
            // during the new wait can be replayed.
            _otherContextHit = null;
            _isWaitHitAccept = true;
        }
    }
    #endregion

    #region Network event handling
    private void OnClientEventHitAccept(int clientNr, byte eventCode, Hashtable data)
    {
        if (_isWaitHitAccept)
        {
            if (clientNr == _moduleNetwork.localClientNr)
            {
                // 无论如何，当得到服务器的确认时，都应该可以让当前客户端接受命中的
                _isWaitHitAccept = false;

                // The held remote hit was never applied on this client, so it is queued now that
                // the wait is over.
                if (_otherContextHit != null)
                {
                    ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Hit, _otherContextHit);
                    actor.orderPool.TakeNewOrder(order);
                }
            }
            else
            {
                // Only an accept from the client that sent the held hit cancels it; accepts from
                // other clients leave it held.
                if (_otherHitClientNr != null && _otherHitClientNr.Value == clientNr)
                {
                    _otherHitClientNr = null;
                    _otherContextHit = null;
                }
            }
        }
    }

    private void OnClientEventHitTake(int clientNr, byte eventCode, Hashtable data)
    {
        // 如果正在等待确认，则暂时挂起，先完成当前命中
        if (_isWaitHitAccept)
        {
            // Only the latest remote hit is kept; an earlier held one is overwritten.
            _otherContextHit = ZGDfiGpNetworkUtility.DeserializeOrderContextHit(data);
            _otherHitClientNr = clientNr;
        }
        // 否则，直接执行命中即可
        else
        {
            ZGDfiOrder.ContextHit contextHit = ZGDfiGpNetworkUtility.DeserializeOrderContextHit(data);
            ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Hit, contextHit);
            actor.orderPool.TakeNewOrder(order);
        }
    }
    #endregion
}

/*
 * Broadcasts the actor's status changes, sending each set status on code 19 and each unset status
 * on code 20. DoBegin only waits for the controller's game-begun event. OnGpBegin then subscribes
 * to the status events, creates both senders and resends every status already set, so statuses set
 * before that point are also sent.
 */
using ZGDf;
using JalriNor.Skeleton;

internal class ZGDfiDmActorStatusMaster : ZGDfiDmActor
{
    ZGDfiNetworkSender _senderSet;
    ZGDfiNetworkSender _senderUnset;

    public ZGDfiDmActorStatusMaster(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }

    protected override void DoBegin()
    {
        ZScriptController<ZGDfiGpController>.Find().eventGpBegun += OnGpBegin;
    }

    protected override void DoEnd()
    {
        // TryFind with a null check lets teardown go ahead when no controller is found.
        var gpController = ZScriptController<ZGDfiGpController>.TryFind();
        if (gpController != null)
            gpController.eventGpBegun -= OnGpBegin;

        actor.eventStatusSet -= OnStatusSet;
        actor.eventStatusUnset -= OnStatusUnset;
        
        // The senders exist only if OnGpBegin ran, so both are null-checked before disposal.
        if (_senderSet != null)
            _senderSet.Dispose();
        _senderSet = null;
        if (_senderUnset != null)
            _senderUnset.Dispose();
        _senderUnset = null;
    }

    void OnStatusSet(ZGDfiActor.StatusType statusType)
    {
        var hash = new System.Collections.Hashtable();
        ZGDfiGpNetworkUtility.SerializeStatus(statusType, hash);

        _senderSet.SendEvent(hash);
    }

    void OnStatusUnset(ZGDfiActor.StatusType statusType)
    {
        var hash = new System.Collections.Hashtable();
        ZGDfiGpNetworkUtility.SerializeStatus(statusType, hash);

        _senderUnset.SendEvent(hash);
    }

    void OnGpBegin()
    {
        actor.eventStatusSet += OnStatusSet;
        actor.eventStatusUnset += OnStatusUnset;

        _senderSet = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 19, true);
        _senderUnset = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 20, true);

        // ToArray copies the set statuses into an array before the send loop.
        var setStatuses = System.Linq.Enumerable.ToArray(actor.GetSetStatuses());
        for (int i = 0; i < setStatuses.Length; i++)
        {
            var statusType = setStatuses[i];

            var hash = new System.Collections.Hashtable();
            ZGDfiGpNetworkUtility.SerializeStatus(statusType, hash);

            _senderSet.SendEvent(hash);
        }
    }
}

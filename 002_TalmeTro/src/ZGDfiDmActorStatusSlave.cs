/*
 * Applies status changes received for this actor's slot. Code 19 messages set the deserialized
 * status on the actor, and code 20 messages unset it, matching the two channels the master side
 * sends on. Both receivers are created in DoBegin and disposed in DoEnd.
 */
using ZGDf;

internal class ZGDfiDmActorStatusSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverSet;
    ZGDfiNetworkReceiver _receiverUnset;

    public ZGDfiDmActorStatusSlave(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }

    protected override void DoBegin()
    {
        _receiverSet = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            19,
            OnEventStatusSet);

        _receiverUnset = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            20,
            OnEventStatusUnset);
    }

    protected override void DoEnd()
    {
        _receiverSet.Dispose();
        _receiverSet = null;
        _receiverUnset.Dispose();
        _receiverUnset = null;
    }

    void OnEventStatusSet(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        var statusType = ZGDfiGpNetworkUtility.DeserializeStatus(data);
        actor.SetStatus(statusType);
    }

    void OnEventStatusUnset(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        var statusType = ZGDfiGpNetworkUtility.DeserializeStatus(data);
        actor.UnsetStatus(statusType);
    }
}

/*
 * Mirrors rage for this actor's slot. Attempted rage additions are forwarded on code 7, and
 * updates received on code 6 set the rage value and the enrage flag directly, matching the
 * channels the master side uses.
 */
using ZGDf;

internal class ZGDfiDmActorRageSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverRageUpdate;
    ZGDfiNetworkSender _senderRageAdd;

    public ZGDfiDmActorRageSlave(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }
    
    protected override void DoBegin()
    {
        actor.aspectRage.eventRageTryAdd += OnRageTryAdd;

        _receiverRageUpdate = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            6,
            OnClientEvent);

        _senderRageAdd = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 7, true);
    }

    protected override void DoEnd()
    {
        actor.aspectRage.eventRageTryAdd -= OnRageTryAdd;

        _receiverRageUpdate.Dispose();
        _receiverRageUpdate = null;
        _senderRageAdd.Dispose();
        _senderRageAdd = null;
    }

    void OnRageTryAdd(float dRage)
    {
        var hash = new System.Collections.Hashtable();
        ZGDfiGpNetworkUtility.SerializeRage(dRage, hash);

        _senderRageAdd.SendEvent(hash);
    }

    void OnClientEvent(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        float rage = ZGDfiGpNetworkUtility.DeserializeRage(data);
        bool isEnrage = ZGDfiGpNetworkUtility.DeserializeEnrage(data);

        actor.aspectRage.SetRage(rage);
        // The enrage flag is assigned straight from the message, so the enrage state follows the
        // sender instead of being derived from the rage value here.
        actor.aspectRage.isEnrage = isEnrage;
    }
}

/*
 * Adds networking to the local rage logic. Rage increments arriving on code 7 are added to the
 * actor, and every rage change is broadcast on code 6 with the current rage and enrage flag.
 */
using ZGDf;

internal class ZGDfiDmActorRageMaster : ZGDfiDmActorRageLocal
{
    ZGDfiNetworkReceiver _receiverRageAdd;
    ZGDfiNetworkSender _senderRageUpdate;

    public ZGDfiDmActorRageMaster(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }

    protected override void DoBegin()
    {
        // Base DoBegin runs first so the rage-change subscription and the enrage prototype are set
        // up together with the network channels.
        base.DoBegin();

        _receiverRageAdd = new ZGDfiNetworkReceiver(
            slotIndex.ToString(),
            7,
            OnClientEvent);

        _senderRageUpdate = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 6, true);
    }

    protected override void DoEnd()
    {
        _receiverRageAdd.Dispose();
        _receiverRageAdd = null;
        _senderRageUpdate.Dispose();
        _senderRageUpdate = null;
    }

    protected override void DoOnRageChange(float rageCount, bool isEnrage)
    {
        var hash = new System.Collections.Hashtable();
        ZGDfiGpNetworkUtility.SerializeRage(rageCount, hash);
        ZGDfiGpNetworkUtility.SerializeEnrage(isEnrage, hash);

        _senderRageUpdate.SendEvent(hash);
    }

    void OnClientEvent(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        float rage = ZGDfiGpNetworkUtility.DeserializeRage(data);
        aspectRage.AddRage(rage);
    }
}

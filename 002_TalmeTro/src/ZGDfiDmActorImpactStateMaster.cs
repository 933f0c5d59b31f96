/*
 * Receives on code 18 the impact states that ZGDfiDmActorImpactStateSlave sends for the same slot.
 * Each state is deserialized and attached to this actor's impact aspect; the receiver lives from
 * DoBegin to DoEnd.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorImpactStateMaster : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverAttach;

    public ZGDfiDmActorImpactStateMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverAttach = new ZGDfiNetworkReceiver(slotIndex.ToString(), 18, OnClientEvent);
    }

    protected override void DoEnd()
    {
        _receiverAttach.Dispose();
        _receiverAttach = null;
    }

    void OnClientEvent(int clientNr, byte eventCode, Hashtable data)
    {
        ZGDfiImpactState impactState = ZGDfiGpNetworkUtility.DeserializeImpactState(data);
        impactState.Attach(actor.aspectImpact);
    }
}

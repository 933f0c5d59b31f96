using System.Collections;

using UnityEngine;

/// <summary>
/// Code 18 flows the other way here. Copies send impact states to this fighter, which attaches them
/// to itself.
/// </summary>
class SyviLiaDmActorImpactStateMaster : SyviLiaDmActor
{
    SyviLiaNetworkReceiver _receiverAttach;

    public SyviLiaDmActorImpactStateMaster(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverAttach = new SyviLiaNetworkReceiver(slotIndex.ToString(), 18, OnClientEvent);
    }

    protected override void DoEnd()
    {
        _receiverAttach.Dispose();
        _receiverAttach = null;
    }

    void OnClientEvent(int clientNr, byte eventCode, Hashtable data)
    {
        SyviLiaImpactState impactState = SyviLiaGpNetworkUtility.DeserializeImpactState(data);
        impactState.Attach(actor.aspectImpact);
    }
}

/*
 * Applies the health messages that ZGDfiDmActorHealthMaster sends on code 5 for the same slot. The
 * receiver lives from DoBegin to DoEnd.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorHealthSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverHealth;

    public ZGDfiDmActorHealthSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverHealth = new ZGDfiNetworkReceiver(slotIndex.ToString(), 5, OnClientEvent);
    }

    protected override void DoEnd()
    {
        _receiverHealth.Dispose();
        _receiverHealth = null;
    }

    void OnClientEvent(int clientNr, byte eventCode, Hashtable data)
    {
        float hp = ZGDfiGpNetworkUtility.DeserializeHealth(data);
        float hpMax = ZGDfiGpNetworkUtility.DeserializeHealthMax(data);

        // The maximum is set before the hp, so SetHp runs against the master's maximum.
        actor.GetStat("MaxHp").baseValue = hpMax;
        actor.aspectHealth.SetHp(hp);
    }
}

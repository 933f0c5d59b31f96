/*
 * Broadcasts the actor's health on code 5, keyed by its slot, each time the health aspect reports
 * an hp change. DoBegin subscribes and opens the sender; DoEnd unsubscribes and disposes it.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorHealthMaster : ZGDfiDmActor
{
    ZGDfiNetworkSender _senderHealth;

    public ZGDfiDmActorHealthMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectHealth.eventHpChange += OnHealthChange;

        _senderHealth = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 5, true);
    }

    protected override void DoEnd()
    {
        actor.aspectHealth.eventHpChange -= OnHealthChange;

        _senderHealth.Dispose();
        _senderHealth = null;
    }

    void OnHealthChange(float hp)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeHealth(hp, table);
        // Each message also carries the MaxHp stat's base value, so the copy can set its maximum
        // along with the hp.
        ZGDfiGpNetworkUtility.SerializeHealthMax(actor.GetStat("MaxHp").baseValue, table);

        _senderHealth.SendEvent(table);
    }
}

using System.Collections;

using UnityEngine;

/// <summary>
/// Sends current and maximum hp on code 5 whenever hp changes on the authoritative fighter.
/// </summary>
class SyviLiaDmActorHealthMaster : SyviLiaDmActor
{
    SyviLiaNetworkSender _senderHealth;

    public SyviLiaDmActorHealthMaster(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectHealth.eventHpChange += OnHealthChange;

        _senderHealth = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 5, true);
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
        SyviLiaGpNetworkUtility.SerializeHealth(hp, table);
        // Max hp goes with every change, so copies pick up a changed maximum without a separate
        // message.
        SyviLiaGpNetworkUtility.SerializeHealthMax(actor.GetStat("MaxHp").baseValue, table);

        _senderHealth.SendEvent(table);
    }
}

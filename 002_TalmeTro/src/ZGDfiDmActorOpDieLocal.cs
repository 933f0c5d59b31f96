/*
 * Turns the actor's death on this device into a Die order. Losing all hp or entering a death
 * trigger each give the pool a new order naming the health aspect's last hitter and whether a
 * death zone caused it. DoProduceOrder is a hook that lets subclasses see each order after the
 * pool has taken it.
 */
using System;

using UnityEngine;

class ZGDfiDmActorOpDieLocal : ZGDfiDmActor
{
    public ZGDfiDmActorOpDieLocal(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectHealth.eventLoseAllHp += OnLoseAllHp;
        actor.eventEnterDeathTrigger += OnEnterDeathTrigger;
    }

    protected override void DoEnd()
    {
        actor.aspectHealth.eventLoseAllHp -= OnLoseAllHp;
        actor.eventEnterDeathTrigger -= OnEnterDeathTrigger;
    }

    protected virtual void DoProduceOrder(ZGDfiOrder order)
    {
    }

    void ProduceOrder(bool dieByDeathZone)
    {
        ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Die, new ZGDfiOrder.ContextDie(actor.aspectHealth.lastHitter, dieByDeathZone));
        actor.orderPool.TakeNewOrder(order);
        DoProduceOrder(order);
    }

    void OnLoseAllHp()
    {
        ProduceOrder(false);
    }

    void OnEnterDeathTrigger()
    {
        ProduceOrder(true);
    }
}

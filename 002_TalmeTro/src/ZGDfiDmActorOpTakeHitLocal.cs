/*
 * While active, listens to the actor's health take-hit event and queues a Hit order built from the
 * impact, unless the head state mask marks the actor as a tank.
 */
using ZGDf;
using JalriNor.Skeleton;

internal class ZGDfiDmActorOpTakeHitLocal : ZGDfiDmActor
{
	public ZGDfiDmActorOpTakeHitLocal(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) {}

    protected override void DoBegin()
    {
        actor.aspectHealth.eventTakeHit += OnTakeHit;
    }

    protected override void DoEnd()
    {
        actor.aspectHealth.eventTakeHit -= OnTakeHit;
    }

    void OnTakeHit(ZGDfiImpactHit impactHit)
    {
        if (!actor.headStateMask.isTank)
        {
            ZGDfiOrder order = new ZGDfiOrder(ZGDfiOrder.Type.Hit, new ZGDfiOrder.ContextHit(impactHit));
            actor.orderPool.TakeNewOrder(order);
        }
    }
}

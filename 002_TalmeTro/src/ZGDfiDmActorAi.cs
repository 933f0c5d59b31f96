using UnityEngine;

/// <summary>
/// Requires a RenlaVanCursor on the actor or one of its children; the cursor is fetched when the
/// fighter begins.
/// </summary>
class ZGDfiDmActorAi : ZGDfiDmActor
{
    RenlaVanCursor _cursor;

    public ZGDfiDmActorAi(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _cursor = actor.GetComponentInChildren<RenlaVanCursor>();
        _cursor.Begin();
    }

    protected override void DoEnd()
    {
        _cursor.TryEnd();
    }
}

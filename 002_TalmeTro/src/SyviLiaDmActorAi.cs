using UnityEngine;

/// <summary>
/// Requires a RenlaVanCursor on the actor or one of its children; the cursor is fetched when the
/// fighter begins.
/// </summary>
class SyviLiaDmActorAi : SyviLiaDmActor
{
    RenlaVanCursor _cursor;

    public SyviLiaDmActorAi(SyviLiaDriver driver, SyviLiaActor actor)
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

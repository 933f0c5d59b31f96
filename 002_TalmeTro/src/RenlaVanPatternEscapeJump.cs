/*
 * Pattern that jumps up, applies a move opposite the actor's facing with 0.2 passed as the third
 * argument, then runs ZAiJobWaitForLaning, all as one job sequence; the pattern ends when the
 * sequence fetches.
 */
using UnityEngine;
using JalriNor.Model;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternEscapeJump : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        var job01 = new ZAiJobJumpUp(cursor);

        var job02 = new ZAiJobApplyMove(cursor, cursor.actor.direction.Opposite(), 0.2f);

        var job03 = new ZAiJobWaitForLaning(cursor);

        _innerJob = new ZAiJobSequence(true, job01, job02, job03);
        _innerJob.eventFetch += OnJobFetched;
        _innerJob.Begin();
    }

    protected override void DoEnd()
    {
        _innerJob.eventFetch -= OnJobFetched;

        if (_innerJob.isBegun)
        {
            _innerJob.ForceFetch();
        }

        _innerJob = null;
    }

    private void OnJobFetched(ZIJob job)
    {
        End();
    }
}

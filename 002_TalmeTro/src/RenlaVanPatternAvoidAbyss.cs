/*
 * Pattern that waits until the cursor is ready to jump, applies a zero move, jumps up and then
 * runs ZAiJobWaitForLaning, all as one job sequence; the pattern ends when the sequence fetches.
 */
using UnityEngine;
using JalriNor.Model;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAvoidAbyss : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        var job01 = new ZAiJobWaitReadyForJump(cursor);

        var job02 = new ZAiJobApplyMove(cursor, Vector2.zero);

        var job03 = new ZAiJobJumpUp(cursor);

        var job04 = new ZAiJobWaitForLaning(cursor);

        _innerJob = new ZAiJobSequence(false, job01, job02, job03, job04);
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
    }

    private void OnJobFetched(ZIJob job)
    {
        End();
    }
}

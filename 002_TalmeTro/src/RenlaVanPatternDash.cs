/*
 * Pattern that dashes the cursor forward or backward relative to the actor's facing and then waits
 * _duration seconds (0.8 by default), as one job sequence, ending when the sequence fetches.
 */
using UnityEngine;
using JalriNor.Model;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternDash : RenlaVanPattern
{
    private ZAiJob _innerJob;

    [SerializeField]
    private ZDirWay _direction;

    [SerializeField]
    private float _duration = 0.8f;

    protected override void DoBegin(RenlaVanContext context)
    {
        // Forward dashes the way the actor faces, Backward the opposite way.
        var dashDirection = _direction == ZDirWay.Forward ? cursor.actor.direction : cursor.actor.direction.Opposite();

        var job01 = new ZAiJobDash(cursor, dashDirection);
        var job02 = new ZAiJobWaitForSeconds(_duration);

        _innerJob = new ZAiJobSequence(true, job01, job02);
        _innerJob.eventFetch += OnJobFetched;
        _innerJob.Begin();
    }

    protected override void DoEnd()
    {
        // The handler is unhooked before ForceFetch, so a forced fetch does not re-enter End.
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

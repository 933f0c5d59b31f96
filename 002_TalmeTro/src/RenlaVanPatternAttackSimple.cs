/*
 * Pattern that starts a simple attack job for its cursor and ends itself once the job fetches;
 * ending early unhooks the handler and then forces a still-running job to fetch.
 */
using UnityEngine;
using JalriNor.Model;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAttackSimple : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        _innerJob = new ZAiJobAttackSimple(cursor);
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

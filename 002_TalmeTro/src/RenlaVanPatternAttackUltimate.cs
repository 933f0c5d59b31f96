/*
 * Pattern that starts an ultimate attack job for its cursor and ends itself when that job fetches;
 * End unhooks the handler and forces a still-running job to fetch.
 */
using UnityEngine;
using JalriNor.Model;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAttackUltimate : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        _innerJob = new ZAiJobAttackUltimate(cursor);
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

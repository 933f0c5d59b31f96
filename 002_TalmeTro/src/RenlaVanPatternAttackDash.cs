/*
 * Pattern that dashes toward the first enemy's position, waits _dashDuration seconds (0.4 by
 * default) and then performs a dash attack, all as one job sequence, and ends itself when the
 * sequence fetches.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAttackDash : RenlaVanPattern
{
    private ZAiJob _innerJob;

    [SerializeField]
    private float _dashDuration = 0.4f;

    protected override void DoBegin(RenlaVanContext context)
    {
        var enemy = context.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies).First();

        var job01 = new ZAiJobDash(cursor, enemy.position);
        var job02 = new ZAiJobWaitForSeconds(_dashDuration);
        var job03 = new ZAiJobAttackDash(cursor);

        _innerJob = new ZAiJobSequence(true, job01, job02, job03);
        _innerJob.eventFetch += OnJobFetched;
        _innerJob.Begin();
    }

    protected override void DoEnd()
    {
        // The handler is removed before ForceFetch, so forcing the job does not call End again
        // through OnJobFetched.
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

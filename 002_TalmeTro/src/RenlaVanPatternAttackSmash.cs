/*
 * Pattern that starts a smash attack job toward the first enemy's position, passing
 * _chargeDuration (0.2 by default), and ends itself when the job fetches.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAttackSmash : RenlaVanPattern
{
    private ZAiJob _innerJob;

    [SerializeField]
    private float _chargeDuration = 0.2f;

    protected override void DoBegin(RenlaVanContext context)
    {
        // Requires at least one other cursor, because First() throws on an empty enemies sequence.
        var enemy = context.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies).First();

        _innerJob = new ZAiJobAttackSmash(cursor, enemy.position, _chargeDuration);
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

/*
 * Pattern that runs a combo attack job aimed at the first enemy in the context and ends itself
 * when the job fetches.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternAttackCombo : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        var enemy = context.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies).First();

        // enemy.position is a Vector2 read once here, so the job aims at where the enemy stood at
        // Begin; First() throws if the enemies sequence is empty.
        _innerJob = new ZAiJobAttackCombo(cursor, enemy.position);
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

/*
 * Pattern that picks a random other cursor from the context and follows a path computed to that
 * cursor's position at Begin. It ends when the path job fetches, or at once when no path is found.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;
using JalriNor.DotNet;

internal class RenlaVanPatternFollowEnemy : RenlaVanPattern
{
    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        var enemy = GetRandomEnemy(context.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies));

        var pathToEnemy = ZAiUtility.CalculatePath(cursor, enemy.position);
        if (pathToEnemy != null)
        {
            _innerJob = new ZAiJobFollowPath(cursor, pathToEnemy);
            _innerJob.eventFetch += OnJobFetched;
            _innerJob.Begin();
        }
        else
        {
            End();
        }
    }

    protected override void DoEnd()
    {
        // _innerJob stays null when no path was found, so the End called from DoBegin has nothing
        // to release.
        if (_innerJob != null)
        {
            _innerJob.eventFetch -= OnJobFetched;

            if(_innerJob.isBegun)
            {
                _innerJob.ForceFetch();
            }

            _innerJob = null;
        }
    }

    private void OnJobFetched(ZIJob job)
    {
        End();
    }

    private RenlaVanCursor GetRandomEnemy(IEnumerable<RenlaVanCursor> enemies)
    {
        return enemies.GetRandom();
    }
}

/*
 * Pattern that walks the cursor to the nearest available bonus along a computed path. It ends when
 * no path exists, when the follow job succeeds, when anyone picks up the target bonus, or when its
 * own actor takes a hit. A failed follow job is retried with a freshly computed path.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using JalriNor.Skeleton;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternBonusPickUp : RenlaVanPattern
{
    private ZAiJob _innerJob;

    [SerializeField]
    private ZGDfiBonusUnit _bonusTarget;

    protected override void DoBegin(RenlaVanContext context)
    {
        var bonuses = context.GetValue<IEnumerable<ZGDfiBonusUnit>>(RenlaVanContext.Key.bonuses);
        // The serialized _bonusTarget is overwritten with the nearest bonus from the context each
        // time the pattern begins.
        _bonusTarget = FindNearestBonus(bonuses);

        var pathToBonus = ZAiUtility.CalculatePath(cursor, _bonusTarget.transform.position);
        if (pathToBonus != null)
        {
            // The subscriptions and the job are created only when a path exists, so the _innerJob
            // null check in DoEnd also guards the unsubscribes.
            _bonusTarget.eventPickedUp += OnBonusPicked;
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorTakeHit += OnActorTakeHit;

            _innerJob = new ZAiJobFollowPath(cursor, pathToBonus);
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
        if (_innerJob != null)
        {
            if (_bonusTarget != null)
            {
                _bonusTarget.eventPickedUp -= OnBonusPicked;
                _bonusTarget = null;
            }

            if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
            {
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorTakeHit -= OnActorTakeHit;
            }

            _innerJob.eventFetch -= OnJobFetched;

            if (_innerJob.isBegun)
            {
                _innerJob.ForceFetch();
            }

            _innerJob = null;
        }
    }

    private void OnJobFetched(ZIJob job)
    {
        // An unsuccessful follow job is replaced by one on a path recomputed from the current
        // position; the old job's handler is removed first, so only the new job calls back.
        if (!_innerJob.isSuccessful)
        {
            var pathToBonus = ZAiUtility.CalculatePath(cursor, _bonusTarget.transform.position);
            if (pathToBonus != null)
            {
                _innerJob.eventFetch -= OnJobFetched;
                _innerJob = null;

                _innerJob = new ZAiJobFollowPath(cursor, pathToBonus);
                _innerJob.eventFetch += OnJobFetched;
                _innerJob.Begin();
            }
            else
            {
                End();
            }
        }
        else
        {
            End();
        }
    }

    private void OnBonusPicked(ZGDfiBonusUnit bonus, ZGDfiActor picker)
    {
        End();
    }

    private void OnActorTakeHit(ZGDfiActor actor, ZGDfiImpactHit hit)
    {
        if (cursor.actor == actor)
        {
            End();
        }
    }

    /// <summary>
    /// Linear scan by straight-line distance: with bonuses at 5, 2 and 2, the first one at 2 wins
    /// because only a strictly smaller distance replaces it; an empty sequence returns null.
    /// </summary>
    private ZGDfiBonusUnit FindNearestBonus(IEnumerable<ZGDfiBonusUnit> bonuses)
    {
        var nearestElement = default(ZGDfiBonusUnit);
        var nearestDistance = float.MaxValue;

        foreach (var iBonus in bonuses)
        {
            var curDist = (cursor.position - (Vector2)iBonus.transform.position).magnitude;
            if (curDist < nearestDistance)
            {
                nearestDistance = curDist;
                nearestElement = iBonus;
            }
        }

        return nearestElement;
    }
}

/*
 * Pattern that jumps repeatedly: each jump job's fetch schedules the next jump after _delay
 * seconds, and the loop runs until End.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Model;
using System.Collections.Generic;

using JalriNor.Unity3d;
using RenlaVan;

using JalriNor;

internal class RenlaVanPatternInfiniteJump : RenlaVanPattern
{
    [SerializeField]
    private float _delay;

    private ZAiJob _innerJob;

    protected override void DoBegin(RenlaVanContext context)
    {
        TickJump();
    }

    protected override void DoEnd()
    {
        // Cancels a pending CoTickJump, so no new jump starts after the pattern ends.
        StopAllCoroutines();

        _innerJob.eventFetch -= OnJobFetched;
        if(_innerJob.isBegun)
        {
            _innerJob.ForceFetch();
        }

        _innerJob = null;
    }

    private void TickJump()
    {
        // Unhooks the finished job before it is replaced, so only the current job schedules the
        // next jump.
        if (_innerJob != null)
        {
            _innerJob.eventFetch -= OnJobFetched;
        }

        _innerJob = new ZAiJobJumpUp(cursor);
        _innerJob.eventFetch += OnJobFetched;
        _innerJob.Begin();
    }

    private void OnJobFetched(ZIJob job)
    {
        StartCoroutine(CoTickJump());
    }

    private IEnumerator CoTickJump()
    {
        yield return new WaitForSeconds(_delay);

        TickJump();
    }
}

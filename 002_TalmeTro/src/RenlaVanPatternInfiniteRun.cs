/*
 * Keeps the cursor running between two pivots: whenever a follow job fetches, a new one starts
 * toward whichever pivot is farther from the cursor, until DoEnd unhooks and stops the current
 * job.
 */
using JalriNor;
using UnityEngine;
using RenlaVan;

internal class RenlaVanPatternInfiniteRun : RenlaVanPattern
{

	ZAiJob _innerJob;

	[SerializeField]
	Vector2 _pivotLeft = Vector2.zero;

	[SerializeField]
	Vector2 _pivotRight = Vector2.zero;

	protected override void DoBegin(RenlaVanContext context)
	{
		TickRun();
	}

	protected override void DoEnd()
	{
		_innerJob.eventFetch -= OnJobFetched;
		if (_innerJob.isBegun) {
			_innerJob.ForceFetch();
		}
		_innerJob = null;
	}

	void TickRun()
	{
		// Unhooking the old job keeps its later fetches from starting extra runs.
		if (_innerJob != null) {
			_innerJob.eventFetch -= OnJobFetched;
		}

		var distL = (_pivotLeft - cursor.position).magnitude;
		var distR = (_pivotRight - cursor.position).magnitude;

		// Ties go to the right pivot; with the cursor at (1,0) and pivots (-2,0) and (3,0),
		// distances are 3 and 2, so it heads left.
		var target = distL > distR ? _pivotLeft : _pivotRight;

		_innerJob = new ZAiJobFollowTarget(cursor, () => target);
		_innerJob.eventFetch += OnJobFetched;
		_innerJob.Begin();
	}

	void OnJobFetched(ZIJob job)
	{
		TickRun();
	}

}

/*
 * Moves the cursor along a computed path to the furthest point found within _radiusM, and ends the
 * pattern when the path is done, when the cursor's actor takes a hit, or at once if no point or
 * path is found.
 */
using JalriNor;
using JalriNor.Skeleton;
using UnityEngine;
using RenlaVan;

internal class RenlaVanPatternRunaway : RenlaVanPattern
{

	ZAiJob _innerJob;

	[SerializeField]
	float _radiusM = 2f;

	protected override void DoBegin(RenlaVanContext context)
	{
		var goalPosition = Vector2.zero;
		var found = ZAiUtility.TryGetFurthestPoint(cursor, _radiusM, out goalPosition);
		if (found)
		{
			var path = ZAiUtility.CalculatePath(cursor, goalPosition);
			if (path != null) {
				ZGDfiEventDispatcher.sharedInstance.eventActorTakeHit += OnActorTakeHit;

				_innerJob = new ZAiJobFollowPath(cursor, path);
				_innerJob.eventFetch += OnJobFetched;
				_innerJob.Begin();
			}
			else {
				End();
			}
		}
		else {
			End();
		}
	}

	protected override void DoEnd()
	{
		// _innerJob stays null when DoBegin bailed out, and then nothing was subscribed.
		if (_innerJob != null) {
			if (ZGDfiEventDispatcher.hasInstance) {
				ZGDfiEventDispatcher.sharedInstance.eventActorTakeHit -= OnActorTakeHit;
			}
			_innerJob.eventFetch -= OnJobFetched;
			if (_innerJob.isBegun) {
				_innerJob.ForceFetch();
			}
			_innerJob = null;
		}
	}

	void OnJobFetched(ZIJob job)
	{
		End();
	}

	void OnActorTakeHit(ZGDfiActor actor, ZGDfiImpactHit hit)
	{
		// Hits on any other actor are ignored.
		if (cursor.actor == actor) {
			End();
		}
	}

}

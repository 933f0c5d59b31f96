/*
 * Declares an AI move kind with two parts: a test of whether a point can be reached from a source
 * point and lane, and a factory for a job that moves toward that point.
 */
using RenlaVan;
using UnityEngine;


namespace RenlaVan
{
	internal interface ZIAiMoveEntry
	{
		bool CouldReachPoint( RenlaVanCursor cursor,
		 Vector2 srcPoint, RenlaVanLane srcLane, Vector2 dstPoint);
		
		ZAiJob CreateJob( RenlaVanCursor cursor, Vector2 dstPoint);
	}
}

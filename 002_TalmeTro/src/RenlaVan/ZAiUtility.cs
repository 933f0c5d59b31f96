using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor.Skeleton;

namespace RenlaVan
{
	/// <summary>
	/// Paths over the lanes of the scene. A path is a list of points: where the fighter lands on
	/// each lane it passes, then the destination. Every step is one move entry: a run along the
	/// lane, a jump up to a lane above or a jump down to a lane below.
	/// </summary>
	public static class ZAiUtility
	{
		/// <summary>
		/// Highest rise of a jump with its double jump, in world units.
		/// </summary>
		private const float _jumpHeightMax = 5f;
		/// <summary>
		/// How far beside a lane's end a jump still reaches another lane.
		/// </summary>
		private const float _jumpSideReach = 1.5f;
		private const float _doubleJumpDelay = 0.25f;

		private static ZIAiMoveEntry[] _moveEntries = new ZIAiMoveEntry[]
		{
			new MoveEntryRun(),
			new MoveEntryJumpUp(),
			new MoveEntryJumpDown(),
		};

		#region APIs
		/// <summary>
		/// The path from the lane the fighter stands on to the point, or null when the fighter is on
		/// no lane or no lane chain leads there.
		/// </summary>
		public static List<Vector2> CalculatePath(RenlaVanCursor cursor, Vector2 dstPoint)
		{
			var srcLane = cursor.curLane;
			var dstLane = FindLane(dstPoint);
			if (srcLane == null || dstLane == null)
			{
				return null;
			}

			// Breadth first over the lanes, so the path with the fewest steps is found.
			var prevLanes = new Dictionary<RenlaVanLane, RenlaVanLane>();
			prevLanes[srcLane] = null;
			var queue = new Queue<RenlaVanLane>();
			queue.Enqueue(srcLane);
			while (queue.Count > 0 && !prevLanes.ContainsKey(dstLane))
			{
				var lane = queue.Dequeue();
				foreach (var iLane in allLanes)
				{
					if (!prevLanes.ContainsKey(iLane) &&
						CouldReach(cursor, GetLeavePoint(lane, iLane), lane, GetHopPoint(lane, iLane)))
					{
						prevLanes[iLane] = lane;
						queue.Enqueue(iLane);
					}
				}
			}
			if (!prevLanes.ContainsKey(dstLane))
			{
				return null;
			}

			var path = new List<Vector2>();
			path.Add(dstPoint);
			for (var lane = dstLane; prevLanes[lane] != null; lane = prevLanes[lane])
			{
				path.Insert(0, GetHopPoint(prevLanes[lane], lane));
			}
			return path;
		}

		/// <summary>
		/// The lane point within the radius that lies furthest from the nearest other fighter (from
		/// the fighter itself when it is alone).
		/// </summary>
		public static bool TryGetFurthestPoint(RenlaVanCursor cursor, float radius, out Vector2 point)
		{
			var others = ZScriptController<RenlaVanConductor>.Find().allCursors.Where(xIt => xIt != cursor).ToList();
			var found = false;
			var bestScore = float.MinValue;
			point = Vector2.zero;

			foreach (var iLane in allLanes)
			{
				var rect = iLane.worldRect;
				foreach (var x in new float[] { rect.xMin, rect.center.x, rect.xMax })
				{
					var candidate = new Vector2(x, rect.center.y);
					if ((candidate - cursor.position).magnitude > radius)
					{
						continue;
					}
					var score = others.Count > 0
						? others.Min(xIt => (candidate - xIt.position).magnitude)
						: (candidate - cursor.position).magnitude;
					if (score > bestScore)
					{
						bestScore = score;
						point = candidate;
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// The job of the first move entry that reaches the point from where the fighter stands, or
		/// null when none does.
		/// </summary>
		public static ZAiJob CreateMoveJob(RenlaVanCursor cursor, Vector2 dstPoint)
		{
			var srcLane = cursor.curLane;
			if (srcLane != null)
			{
				foreach (var iEntry in _moveEntries)
				{
					if (iEntry.CouldReachPoint(cursor, cursor.position, srcLane, dstPoint))
					{
						return iEntry.CreateJob(cursor, dstPoint);
					}
				}
			}
			return null;
		}
		#endregion

		#region private methods
		private static IEnumerable<RenlaVanLane> allLanes
		{
			get { return ZScriptController<RenlaVanConductor>.Find().allLanes; }
		}

		/// <summary>
		/// The lane holding the point, else the highest lane below it.
		/// </summary>
		private static RenlaVanLane FindLane(Vector2 point)
		{
			var lane = allLanes.FirstOrDefault(xIt => xIt.worldRect.Contains(point));
			if (lane == null)
			{
				lane = allLanes
					.Where(xIt => xIt.worldRect.xMin <= point.x && point.x <= xIt.worldRect.xMax && xIt.worldRect.yMax <= point.y)
					.OrderByDescending(xIt => xIt.worldRect.yMax)
					.FirstOrDefault();
			}
			return lane;
		}

		private static bool CouldReach(RenlaVanCursor cursor, Vector2 srcPoint, RenlaVanLane srcLane, Vector2 dstPoint)
		{
			return _moveEntries.Any(xIt => xIt.CouldReachPoint(cursor, srcPoint, srcLane, dstPoint));
		}

		/// <summary>
		/// Where the fighter lands on dstLane coming from srcLane: on dstLane, as near to the middle of
		/// srcLane as dstLane goes.
		/// </summary>
		private static Vector2 GetHopPoint(RenlaVanLane srcLane, RenlaVanLane dstLane)
		{
			var src = srcLane.worldRect;
			var dst = dstLane.worldRect;
			return new Vector2(Mathf.Clamp(src.center.x, dst.xMin, dst.xMax), dst.center.y);
		}

		/// <summary>
		/// Where the fighter leaves srcLane for dstLane: on srcLane, under or beside the hop point.
		/// </summary>
		private static Vector2 GetLeavePoint(RenlaVanLane srcLane, RenlaVanLane dstLane)
		{
			var src = srcLane.worldRect;
			return new Vector2(Mathf.Clamp(GetHopPoint(srcLane, dstLane).x, src.xMin, src.xMax), src.center.y);
		}

		private static bool IsInSideReach(Rect srcRect, Vector2 dstPoint)
		{
			return srcRect.xMin - _jumpSideReach <= dstPoint.x && dstPoint.x <= srcRect.xMax + _jumpSideReach;
		}
		#endregion

		#region move entries
		private class MoveEntryRun : ZIAiMoveEntry
		{
			public bool CouldReachPoint(RenlaVanCursor cursor, Vector2 srcPoint, RenlaVanLane srcLane, Vector2 dstPoint)
			{
				return FindLane(dstPoint) == srcLane;
			}

			public ZAiJob CreateJob(RenlaVanCursor cursor, Vector2 dstPoint)
			{
				return new ZAiJobFollowTarget(cursor, () => dstPoint);
			}
		}

		private class MoveEntryJumpUp : ZIAiMoveEntry
		{
			public bool CouldReachPoint(RenlaVanCursor cursor, Vector2 srcPoint, RenlaVanLane srcLane, Vector2 dstPoint)
			{
				var src = srcLane.worldRect;
				return dstPoint.y > src.yMax && dstPoint.y - srcPoint.y <= _jumpHeightMax && IsInSideReach(src, dstPoint);
			}

			/// <summary>
			/// Runs under the point, jumps twice and drifts to the point while in the air.
			/// </summary>
			public ZAiJob CreateJob(RenlaVanCursor cursor, Vector2 dstPoint)
			{
				var src = cursor.curLane.worldRect;
				var leavePoint = new Vector2(Mathf.Clamp(dstPoint.x, src.xMin, src.xMax), src.center.y);
				return new ZAiJobSequence(true,
					new ZAiJobFollowTarget(cursor, () => leavePoint),
					new ZAiJobJumpUp(cursor),
					new ZAiJobWaitForSeconds(_doubleJumpDelay),
					new ZAiJobSequence(false,
						new ZAiJobJumpUp(cursor),
						new ZAiJobFollowTarget(cursor, () => dstPoint),
						new ZAiJobWaitForLaning(cursor)));
			}
		}

		private class MoveEntryJumpDown : ZIAiMoveEntry
		{
			public bool CouldReachPoint(RenlaVanCursor cursor, Vector2 srcPoint, RenlaVanLane srcLane, Vector2 dstPoint)
			{
				var src = srcLane.worldRect;
				return dstPoint.y < src.yMin && src.xMin <= dstPoint.x && dstPoint.x <= src.xMax;
			}

			public ZAiJob CreateJob(RenlaVanCursor cursor, Vector2 dstPoint)
			{
				return new ZAiJobSequence(true,
					new ZAiJobFollowTarget(cursor, () => dstPoint),
					new ZAiJobTap(cursor, ZGDfiOrder.Type.JumpDown, null),
					new ZAiJobWaitForLaning(cursor));
			}
		}
		#endregion
	}
}

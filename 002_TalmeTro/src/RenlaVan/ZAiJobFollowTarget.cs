using System;
using System.Collections;
using UnityEngine;

namespace RenlaVan
{
	/// <summary>
	/// Runs along x toward a target that may move, until the fighter is level with it.
	/// </summary>
	public class ZAiJobFollowTarget : ZAiJob
	{
		/// <summary>
		/// How close along x counts as arrived.
		/// </summary>
		private const float _arriveDistance = 0.3f;

		private Func<Vector2> _funcTarget;

		public ZAiJobFollowTarget(RenlaVanCursor cursor, Func<Vector2> funcTarget)
			: base(cursor)
		{
			_funcTarget = funcTarget;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoFollow());
		}

		private IEnumerator CoFollow()
		{
			var dir = DirectionTo(_funcTarget().x, _arriveDistance);
			while (dir.HasValue)
			{
				HoldMove(dir);
				yield return null;
				dir = DirectionTo(_funcTarget().x, _arriveDistance);
			}
			Fetch(true);
		}
	}
}

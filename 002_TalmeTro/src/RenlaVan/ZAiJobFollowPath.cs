using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenlaVan
{
	/// <summary>
	/// Goes through the points of a path from ZAiUtility.CalculatePath, each with the first move
	/// that can reach it from where the fighter stands. It fails when no move can, so the caller
	/// may work the path out again.
	/// </summary>
	public class ZAiJobFollowPath : ZAiJob
	{
		private IList<Vector2> _path;
		private ZAiJob _curJob;

		public ZAiJobFollowPath(RenlaVanCursor cursor, IList<Vector2> path)
			: base(cursor)
		{
			_path = path;
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoFollow());
		}

		protected override void DoFetch(JalriNor.ZAnsSimple ans)
		{
			if (_curJob != null && !_curJob.isFetched)
			{
				_curJob.ForceFetch();
			}
			base.DoFetch(ans);
		}

		private IEnumerator CoFollow()
		{
			foreach (var point in _path)
			{
				_curJob = ZAiUtility.CreateMoveJob(cursor, point);
				if (_curJob == null)
				{
					Fetch(false);
					yield break;
				}
				yield return BeginAndWaitJob(_curJob);
				if (!_curJob.isSuccessful)
				{
					Fetch(false);
					yield break;
				}
			}
			Fetch(true);
		}
	}
}

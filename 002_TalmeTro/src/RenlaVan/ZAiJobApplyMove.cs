using System.Collections;
using UnityEngine;
using JalriNor.Model;

namespace RenlaVan
{
	/// <summary>
	/// Lets go of any move and then holds the given direction for the duration; with no direction
	/// (a zero move) it only stops the fighter.
	/// </summary>
	public class ZAiJobApplyMove : ZAiJob
	{
		private ZDirHoriz? _dirHoriz;
		private float _duration;

		public ZAiJobApplyMove(RenlaVanCursor cursor, Vector2 move)
			: base(cursor)
		{
			if (move.x != 0f)
			{
				_dirHoriz = move.x < 0f ? ZDirHoriz.Left : ZDirHoriz.Right;
			}
		}

		public ZAiJobApplyMove(RenlaVanCursor cursor, ZDirHoriz dirHoriz, float duration)
			: base(cursor)
		{
			_dirHoriz = dirHoriz;
			_duration = duration;
		}

		protected override void DoBegin()
		{
			orderPool.TryRemoveOrder(orderPool.orderMove);
			if (_dirHoriz.HasValue)
			{
				HoldMove(_dirHoriz);
				StartCoroutine(CoWait());
			}
			else
			{
				Fetch(true);
			}
		}

		private IEnumerator CoWait()
		{
			yield return new WaitForSeconds(_duration);
			Fetch(true);
		}
	}
}

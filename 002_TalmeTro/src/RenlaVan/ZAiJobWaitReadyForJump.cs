using System.Collections;

namespace RenlaVan
{
	/// <summary>
	/// Waits until the fighter may jump again, for example once a hit no longer holds it.
	/// </summary>
	public class ZAiJobWaitReadyForJump : ZAiJob
	{
		public ZAiJobWaitReadyForJump(RenlaVanCursor cursor)
			: base(cursor)
		{
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoWait());
		}

		private IEnumerator CoWait()
		{
			while (!(actor.isAlive && actor.movementMask.couldJumpUp && orderPool.orderHit == null))
			{
				yield return null;
			}
			Fetch(true);
		}
	}
}

using System.Collections;

namespace RenlaVan
{
	/// <summary>
	/// Waits until the fighter stands on a lane again. The first frame is skipped, so a jump begun
	/// just before has left the ground.
	/// </summary>
	public class ZAiJobWaitForLaning : ZAiJob
	{
		public ZAiJobWaitForLaning(RenlaVanCursor cursor)
			: base(cursor)
		{
		}

		protected override void DoBegin()
		{
			StartCoroutine(CoWait());
		}

		private IEnumerator CoWait()
		{
			do
			{
				yield return null;
			}
			while (!(actor.isLanded && cursor.isOnLane));
			Fetch(true);
		}
	}
}

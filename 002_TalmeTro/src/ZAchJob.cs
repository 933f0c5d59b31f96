using JalriNor;

/// <summary>
/// A job of the platform's achievement service. A failed answer may carry a job that shows the
/// failure to the player.
/// </summary>
public abstract class ZAchJob : ZJob<ZAchJob.Ans>
{
	public class Ans : ZAnsSimple
	{
		public readonly ZIJob jobErrorDisplay;

		public Ans(bool isSuccessful, ZIJob jobErrorDisplay) : base(isSuccessful)
		{
			this.jobErrorDisplay = jobErrorDisplay;
		}
	}
}

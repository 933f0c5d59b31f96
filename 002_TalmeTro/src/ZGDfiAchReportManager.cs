using JalriNor.Skeleton;

/// <summary>
/// The platform's achievement service (Game Center, Play Games) behind ZIAchReportManagerCore.
/// This build has no such service: its jobs fail, with nothing to show.
/// </summary>
internal class ZGDfiAchReportManager : ZScriptGlob<ZGDfiAchReportManager>
{
	readonly ZIAchReportManagerCore _core = new CoreNone();

	public ZAchJob CreateJobShowAchievements()
	{
		return _core.CreateJobShowAchievements();
	}

	class CoreNone : ZIAchReportManagerCore
	{
		public ZAchJob CreateJobReportAchievement(string identifier, int percent)
		{
			return new JobNone();
		}

		public ZAchJob CreateJobShowAchievements()
		{
			return new JobNone();
		}
	}

	class JobNone : ZAchJob
	{
		protected override void DoBegin()
		{
			Fetch(new Ans(false, null));
		}
	}
}

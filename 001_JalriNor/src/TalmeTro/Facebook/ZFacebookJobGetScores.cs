/*
 * Requests the player's Facebook scores and resolves the job from one of two static agent events:
 * a score list gives Ok, and an error text gives Error with a null list. DoExecute attaches both
 * handlers before GetScores starts. DoFetch, which the forced path also calls, removes both, so
 * neither event keeps reaching this job.
 */
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.DataStore;
using JalriNor.Global;

using JalriNor;

namespace TalmeTro.Facebook
{
	public class ZFacebookJobGetScores : ZFacebookJob<ZFacebookJobGetScores.Ans>
	{
		public class Ans : ZFacebookAns
		{
			public List<FacebookScoreInfo> scores;

			public Ans(List<FacebookScoreInfo> scores, ZFacebookAnsCode code, string description)
				: base(code, description)
			{
				this.scores = scores;
			}
		}

		public ZFacebookJobGetScores()
		{
		}

		// FacebookSNSManager handlers

		private void OnScoresDataArrived(List<FacebookScoreInfo> scores)
		{
			this.Fetch(new Ans(scores, ZFacebookAnsCode.Ok, "Successful"));
		}

		private void OnFailedToGetScoresData(string err)
		{
			this.Fetch(new Ans(null, ZFacebookAnsCode.Error, err));
		}

		// Override ZJob
		protected override void DoExecute()
		{
			FacebookSNSAgent.OnScoresDataArrived += new FacebookSNSAgent.OnScoresDataArrived_Delegate(OnScoresDataArrived);
			FacebookSNSAgent.OnFailedToGetScoresData += new FacebookSNSAgent.OnFailedToGetScoresData_Delegate(OnFailedToGetScoresData);

			FacebookSNS.Instance().GetScores();
		}

		protected override void DoFetch(Ans ans)
		{
			// A new delegate with the same target and method matches the one added in DoExecute,
			// so removal works without keeping the original instance.
			FacebookSNSAgent.OnScoresDataArrived -= new FacebookSNSAgent.OnScoresDataArrived_Delegate(OnScoresDataArrived);
			FacebookSNSAgent.OnFailedToGetScoresData -= new FacebookSNSAgent.OnFailedToGetScoresData_Delegate(OnFailedToGetScoresData);
		}

		protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
		{
			outAns = new Ans(null, ansCode, "Force Ended");

			DoFetch(outAns);
		}
	}
}

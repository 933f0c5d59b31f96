/*
 * Asks the Facebook layer for the single sign-on login status and turns the event it raises into
 * one Ans. DoExecute subscribes to the agent's static event and then starts the check. The handler
 * wraps the reply for Fetch. DoFetch, which a forced end also runs, detaches the handler.
 */
using JalriNor.DotNet;
using JalriNor.DataStore;
using JalriNor.Global;

using JalriNor;

namespace TalmeTro.Facebook
{
	public class ZFacebookJobDetectSsoLoginStatus : ZFacebookJob<ZFacebookJobDetectSsoLoginStatus.Ans>
	{
		public class Ans : ZFacebookAns
		{
			public bool loggedIn;
			public int errorCode;
			public int subErrorCode;
			public string errorMessage;

			public Ans(bool loggedIn, int errorCode, int subErrorCode, string errorMessage, ZFacebookAnsCode code, string description)
				: base(code, description)
			{
				this.loggedIn = loggedIn;
				this.errorCode = errorCode;
				this.subErrorCode = subErrorCode;
				this.errorMessage = errorMessage;
			}
		}

		public ZFacebookJobDetectSsoLoginStatus()
		{
		}

		// Override ZJob
		protected override void DoExecute()
		{
			// Subscribed before the request starts, so a status raised during DetectSSOLoginStatus
			// itself is not missed.
			FacebookSNSAgent.OnSSOLoginStatusArrived += new FacebookSNSAgent.OnSSOLoginStatusArrived_Delegate(OnSSOLoginStatusArrived);

			FacebookSNS.Instance().DetectSSOLoginStatus();
		}

		protected override void DoFetch(Ans ans)
		{
			FacebookSNSAgent.OnSSOLoginStatusArrived -= new FacebookSNSAgent.OnSSOLoginStatusArrived_Delegate(OnSSOLoginStatusArrived);
		}

		protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
		{
			// Ignores ansCode: a forced end is always Error, with -1 in both code fields.
			outAns = new Ans(false, -1, -1, "Force Ended", ZFacebookAnsCode.Error, "Force Ended");

			DoFetch(outAns);
		}

		// FacebookSNSManager handlers

		private void OnSSOLoginStatusArrived(bool loggedIn, int errorCode, int subErrorCode, string errorMessage)
		{
			// Only loggedIn picks the code, so a logged-out reply is Error whatever errorCode
			// holds.
			ZFacebookAnsCode code = (loggedIn)? ZFacebookAnsCode.Ok: ZFacebookAnsCode.Error;
			this.Fetch(new Ans(loggedIn, errorCode, subErrorCode, errorMessage, code, "Read error code"));
		}
	}
}

/*
 * Fetches the user's Facebook friend list as a job. DoExecute attaches a success and a failure
 * handler to static agent events and then calls GetUserFriends. Each handler wraps its result in
 * an Ans for Fetch, and DoFetch detaches both. On failure friends is null and the description
 * carries the error text.
 */
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.DataStore;
using JalriNor.Global;

using JalriNor;

namespace TalmeTro.Facebook
{
	public class ZFacebookJobGetUserFriends : ZFacebookJob<ZFacebookJobGetUserFriends.Ans>
	{
		public class Ans : ZFacebookAns
		{
			public List<FacebookUserInfo> friends;

			public Ans(List<FacebookUserInfo> friends, ZFacebookAnsCode code, string description)
				: base(code, description)
			{
				this.friends = friends;
			}
		}

		public ZFacebookJobGetUserFriends()
		{
		}

		// FacebookSNSManager handlers

		private void OnUserFriendsArrived(List<FacebookUserInfo> friends)
		{
			this.Fetch(new Ans(friends, ZFacebookAnsCode.Ok, "Successful"));
		}

		private void OnFailedToGetUserFriends(string err)
		{
			this.Fetch(new Ans(null, ZFacebookAnsCode.Error, err));
		}

		// Override ZJob

		protected override void DoExecute()
		{
			FacebookSNSAgent.OnUserFriendsArrived += new FacebookSNSAgent.OnUserFriendsArrived_Delegate(OnUserFriendsArrived);
			FacebookSNSAgent.OnFailedToGetUserFriends += new FacebookSNSAgent.OnFailedToGetUserFriends_Delegate(OnFailedToGetUserFriends);

			FacebookSNS.Instance().GetUserFriends();
		}

		protected override void DoFetch(Ans ans)
		{
			FacebookSNSAgent.OnUserFriendsArrived -= new FacebookSNSAgent.OnUserFriendsArrived_Delegate(OnUserFriendsArrived);
			FacebookSNSAgent.OnFailedToGetUserFriends -= new FacebookSNSAgent.OnFailedToGetUserFriends_Delegate(OnFailedToGetUserFriends);
		}

		protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
		{
			// Unlike the handlers, a forced end keeps the caller's ansCode and leaves friends
			// null; DoFetch runs here so the static events stop holding this job.
			outAns = new Ans(null, ansCode, "Force Ended");

			DoFetch(outAns);
		}
	}
}

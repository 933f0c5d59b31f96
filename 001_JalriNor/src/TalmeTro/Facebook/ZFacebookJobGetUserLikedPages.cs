/*
 * Loads the pages the Facebook user has liked, as plain strings. DoExecute attaches success and
 * failure handlers to static agent events and then calls GetUserLikedPages. Whichever result
 * arrives is wrapped in an Ans for Fetch, and DoFetch detaches both handlers.
 */
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.DataStore;
using JalriNor.Global;

using JalriNor;

namespace TalmeTro.Facebook
{
	public class ZFacebookJobGetUserLikedPages : ZFacebookJob<ZFacebookJobGetUserLikedPages.Ans>
	{
		public class Ans : ZFacebookAns
		{
			public List<string> likedPages;

			public Ans(List<string> likedPages, ZFacebookAnsCode code, string description)
				: base(code, description)
			{
				this.likedPages = likedPages;
			}
		}

		public ZFacebookJobGetUserLikedPages()
		{
		}

		// FacebookSNSManager handlers
		private void OnUserLikedPagesArrived(List<string> likedPages)
		{
			this.Fetch(new Ans(likedPages, ZFacebookAnsCode.Ok, "Successful"));
		}

		private void OnFailedToGetUserLikedPages(string err)
		{
			// likedPages is null on failure, so readers must check code before the list; err
			// becomes the description.
			this.Fetch(new Ans(null, ZFacebookAnsCode.Error, err));
		}

		// Override ZJob
		protected override void DoExecute()
		{
			// Handlers go on before the request, so a reply raised during the call still lands.
			FacebookSNSAgent.OnUserLikedPagesArrived += new FacebookSNSAgent.OnUserLikedPagesArrived_Delegate(OnUserLikedPagesArrived);
			FacebookSNSAgent.OnFailedToGetUserLikedPages += new FacebookSNSAgent.OnFailedToGetUserLikedPages_Delegate(OnFailedToGetUserLikedPages);

			FacebookSNS.Instance().GetUserLikedPages();
		}

		protected override void DoFetch(Ans ans)
		{
			FacebookSNSAgent.OnUserLikedPagesArrived -= new FacebookSNSAgent.OnUserLikedPagesArrived_Delegate(OnUserLikedPagesArrived);
			FacebookSNSAgent.OnFailedToGetUserLikedPages -= new FacebookSNSAgent.OnFailedToGetUserLikedPages_Delegate(OnFailedToGetUserLikedPages);
		}

		protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
		{
			outAns = new Ans(null, ansCode, "Force Ended");

			DoFetch(outAns);
		}
	}
}

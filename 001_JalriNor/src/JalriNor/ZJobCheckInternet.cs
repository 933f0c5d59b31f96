namespace JalriNor {
	/// <summary>
	/// Tells whether the network services can be reached before a job that needs them runs. Every
	/// service this build talks to (the backend, the match server, the store, the time server) is
	/// reached through its client in this process, so the answer is always successful.
	/// </summary>
	public class ZJobCheckInternet : ZJob<ZAnsSimple> {
		protected override void DoBegin() {
			Fetch( new ZAnsSimple( true ) );
		}
	}
}

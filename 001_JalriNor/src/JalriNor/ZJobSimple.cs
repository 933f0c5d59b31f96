namespace JalriNor {
	/// <summary>
	/// A job whose answer is a plain success flag and which can be ended from outside with one.
	/// </summary>
	public abstract class ZJobSimple<TAns> : ZJob<TAns> where TAns : ZAnsSimple {
		protected abstract TAns CreateForceFetchAns( bool ansCode );

		protected virtual void DoForceFetch( TAns ans, ref ZIJob restoringJob ) {}

		/// <summary>
		/// Ends the job with the given flag; DoForceFetch stands in for DoFetch. A job already fetched
		/// keeps its answer.
		/// </summary>
		public void ForceFetch( bool ansCode ) {
			if ( isFetched ) {
				return;
			}
			ZIJob restoringJob = null;
			TAns forceAns = CreateForceFetchAns( ansCode );
			DoForceFetch( forceAns, ref restoringJob );
			InnerFetch( forceAns );
		}
	}
}

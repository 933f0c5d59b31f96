using System;
using System.Collections;

namespace JalriNor {
	/// <summary>
	/// Waits until a job begun elsewhere is fetched, and answers as it did.
	/// </summary>
	public class ZJobWaitJob : ZJob<ZAnsSimple> {
		private readonly ZIJob _job;

		public ZJobWaitJob( ZIJob job ) {
			_job = job;
		}

		protected override void DoBegin() {
			if ( _job.isFetched ) {
				Fetch( new ZAnsSimple( _job.isSuccessful ) );
			}
			else {
				_job.eventFetch += OnJobFetch;
			}
		}

		private void OnJobFetch( ZIJob job ) {
			job.eventFetch -= OnJobFetch;
			Fetch( new ZAnsSimple( job.isSuccessful ) );
		}
	}

	/// <summary>
	/// Calls the function, then answers successful.
	/// </summary>
	public class ZJobCallFunc : ZJob<ZAnsSimple> {
		private readonly Action _func;

		public ZJobCallFunc( Action func ) {
			_func = func;
		}

		protected override void DoBegin() {
			_func();
			Fetch( new ZAnsSimple( true ) );
		}
	}

	/// <summary>
	/// Answers successful as soon as it begins.
	/// </summary>
	public class ZJobNothing : ZJob<ZAnsSimple> {
		protected override void DoBegin() {
			Fetch( new ZAnsSimple( true ) );
		}
	}

	/// <summary>
	/// Answers successful on the next frame.
	/// </summary>
	public class ZJobWaitTick : ZJob<ZAnsSimple> {
		protected override void DoBegin() {
			StartCoroutine( CoWaitTick() );
		}

		private IEnumerator CoWaitTick() {
			yield return null;
			Fetch( new ZAnsSimple( true ) );
		}
	}
}

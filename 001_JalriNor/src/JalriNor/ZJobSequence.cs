using System.Collections.Generic;

namespace JalriNor {
	/// <summary>
	/// Begins the jobs one after another as its children; the answer is successful when every job
	/// was. An empty list answers successful at once.
	/// </summary>
	public abstract class ZJobSequence : ZJob<ZAnsSimple> {
		private readonly IEnumerable<ZIJob> _jobs;
		private IEnumerator<ZIJob> _jobEnumerator;
		private bool _isAllSuccessful = true;

		protected ZJobSequence( IEnumerable<ZIJob> jobs ) {
			_jobs = jobs;
		}

		/// <summary>
		/// Whether the first failed job ends the sequence.
		/// </summary>
		protected abstract bool isBreakable { get; }

		protected override void DoBegin() {
			_jobEnumerator = _jobs.GetEnumerator();
			TickJobEnumerator();
		}

		protected override void DoFetch( ZAnsSimple ans ) {
			_jobEnumerator = null;
		}

		private void TickJobEnumerator() {
			if ( _jobEnumerator.MoveNext() ) {
				ZIJob job = _jobEnumerator.Current;
				job.eventFetch += OnJobFetch;
				job.Begin( this );
			}
			else {
				Fetch( new ZAnsSimple( _isAllSuccessful ) );
			}
		}

		private void OnJobFetch( ZIJob job ) {
			job.eventFetch -= OnJobFetch;

			if ( !job.isSuccessful ) {
				_isAllSuccessful = false;
				if ( isBreakable ) {
					Fetch( new ZAnsSimple( false ) );
					return;
				}
			}
			TickJobEnumerator();
		}
	}

	/// <summary>
	/// Stops at the first failed job.
	/// </summary>
	public class ZJobSequenceBreakable : ZJobSequence {
		public ZJobSequenceBreakable( IEnumerable<ZIJob> jobs ) : base( jobs ) {
		}

		protected override bool isBreakable {
			get { return true; }
		}
	}

	/// <summary>
	/// Runs every job whatever the results.
	/// </summary>
	public class ZJobSequenceUnbreakable : ZJobSequence {
		public ZJobSequenceUnbreakable( params ZIJob[] jobs ) : base( jobs ) {
		}

		public ZJobSequenceUnbreakable( IEnumerable<ZIJob> jobs ) : base( jobs ) {
		}

		protected override bool isBreakable {
			get { return false; }
		}
	}
}

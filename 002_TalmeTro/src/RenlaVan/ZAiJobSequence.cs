namespace RenlaVan
{
	/// <summary>
	/// Runs the jobs one after another. A breakable sequence stops at the first job that fails; it
	/// succeeds when every job did. Forcing it forces the job that runs.
	/// </summary>
	public class ZAiJobSequence : ZAiJob
	{
		private bool _isBreakable;
		private ZAiJob[] _jobs;
		private int _curIndex;
		private bool _isAllSuccessful = true;

		public ZAiJobSequence(bool isBreakable, params ZAiJob[] jobs)
			: base(null)
		{
			_isBreakable = isBreakable;
			_jobs = jobs;
		}

		protected override void DoBegin()
		{
			_curIndex = 0;
			TickJob();
		}

		protected override void DoFetch(JalriNor.ZAnsSimple ans)
		{
			if (_curIndex < _jobs.Length)
			{
				var job = _jobs[_curIndex];
				job.eventFetch -= OnJobFetch;
				if (job.isBegun)
				{
					job.ForceFetch();
				}
			}
		}

		private void TickJob()
		{
			if (_curIndex < _jobs.Length)
			{
				var job = _jobs[_curIndex];
				job.eventFetch += OnJobFetch;
				job.Begin(this);
			}
			else
			{
				Fetch(_isAllSuccessful);
			}
		}

		private void OnJobFetch(JalriNor.ZIJob job)
		{
			job.eventFetch -= OnJobFetch;
			if (!job.isSuccessful)
			{
				_isAllSuccessful = false;
				if (_isBreakable)
				{
					Fetch(false);
					return;
				}
			}
			++_curIndex;
			TickJob();
		}
	}
}

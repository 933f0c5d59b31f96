/*
 * Base job classes that run Photon operations through the shared JalriNorPhotonManager. On Begin,
 * a job schedules itself unless it already holds an answer, and it finishes by fetching an answer.
 * Its virtual handlers take Photon status changes, operation responses and events. Parallel jobs
 * schedule themselves directly. Rival jobs pass an Execute callback to the manager's
 * ScheduleRivalJob and do their work only once that callback runs. ZPhotonJobSequence runs child
 * jobs one after another and stops at the first failure; ZPhotonJobWithCore wraps an inner core
 * job and passes on its answer.
 */
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using ExitGames.Client.Photon;

namespace JalriNor.Photon {
public abstract class ZPhotonJob<TAns>: ZJob<TAns>, ZIPhotonJob where TAns:ZPhotonAns {
	public override string ToString() {
		string className = GetType().Name;
		// For example, a class named ZPhotonJobConnect prints as JobConnect.
		className = className.StringByTryRemovingSubstring("ZPhoton");
		return className;
	}
	
	public override void Begin(ZIJob parentJob) {
		base.Begin(parentJob);
		// Scheduling is skipped when the job already holds an answer after the base Begin.
		if (!isFetched) {
			DoSchedule();
		}
	}
	
	protected override void Fetch(TAns ans) {
		base.Fetch(ans);
	}
	
	protected abstract void DoSchedule();
	
	protected JalriNorPhotonManager photonManager {
		get {
			return ZScriptEgoist<JalriNorPhotonManager>.sharedInstance;
		}
	}
	
	protected PhotonPeer photonPeer {
		get {
			return photonManager.photonPeer;
		}
	}
	
	protected ZPhotonState photonState {
		get {
			return photonManager.photonState;
		}
	}
	
	/// <summary>
	/// An answer is ignored unless the job is begun.
	/// </summary>
	protected void TryFetch(TAns ans) {
		if (isBegun) {
			Fetch(ans);
		}
	}
	
	protected abstract TAns CreateForceFetchAns(ZPhotonAnsCode ansCode);
	
	protected virtual void DoForceFetch(ZPhotonAnsCode ansCode, ref ZIJob restoringJob) {
	}
	
	
	public int tag {get; set;}
	
	public ZPhotonAnsCode photonAnsCode {
		get {
			return ans.code;
		}
	}
	
	public void ForceFetch(ZPhotonAnsCode ansCode) {
		ZIJob restoringJob = null;
		ForceFetch(ansCode, ref restoringJob);
	}
	
	/// <summary>
	/// The order matters. The forced answer is built first; DoForceFetch then lets a subclass
	/// detach and cancel its children and possibly set restoringJob; only then does InnerFetch
	/// deliver the answer.
	/// </summary>
	public void ForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob) {
		TAns actualAns = CreateForceFetchAns(forceAnsCode);
		DoForceFetch(forceAnsCode, ref restoringJob);
		InnerFetch(actualAns);
	}
	
	public virtual void OnPhotonStatusChanged(StatusCode statusCode) {
	}
	
	public virtual void OnPhotonOperationResponse(OperationResponse operationResponse) {
	}
	
	public virtual void OnPhotonEvent(EventData eventData) {
	}
}

public abstract class ZPhotonJobParallel<TAns>: ZPhotonJob<TAns>, ZIPhotonJobParallel where TAns:ZPhotonAns {
	protected override void DoSchedule() {
		photonManager.ScheduleParallelJob(this);
	}
}

public abstract class ZPhotonJobFamilyRival<TAns>: ZPhotonJob<TAns>, ZIPhotonJobFamilyRival where TAns:ZPhotonAns {
	protected bool isExecuted {
		get {
			return _isExecuted;
		}
	}
	
	protected override void DoSchedule() {
		photonManager.ScheduleRivalJob(this, Execute);
	}
	
	protected virtual void DoExecute() {
	}
	
	
	/// <summary>
	/// The flag is set before DoExecute, so subclass code and isExecuted already see the job as
	/// executed.
	/// </summary>
	private void Execute() {
		_isExecuted = true;
		DoExecute();
	}
	
	
	private bool _isExecuted;
}

public class ZPhotonJobSequence: ZPhotonJobParallel<ZPhotonAns> {
	public ZPhotonJobSequence(IEnumerable<ZIPhotonJob> jobList) {
		_jobList = jobList;
	}
	
	protected override void DoBegin() {
		_jobEnumerator = _jobList.GetEnumerator();
		TickJobEnumerator();
	}
	
	protected override void DoFetch(ZPhotonAns ans) {
		_jobEnumerator = null;
	}
	
	
	private readonly IEnumerable<ZIPhotonJob> _jobList;
	private IEnumerator<ZIPhotonJob> _jobEnumerator;
	
	
	protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob) {
		// The current child is unsubscribed before it is force-fetched, so its forced answer
		// cannot advance the sequence.
		_jobEnumerator.Current.eventFetch -= OnJobFetch;
		_jobEnumerator.Current.ForceFetch(forceAnsCode, ref restoringJob);
		_jobEnumerator = null;
	}
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	private void TickJobEnumerator() {
		// Each child is subscribed and then begun with the sequence as its parent. When the list
		// runs out the sequence answers Ok, so an empty list succeeds at once.
		if (_jobEnumerator.MoveNext()) {
			ZIPhotonJob job = _jobEnumerator.Current;
			job.eventFetch += OnJobFetch;
			job.Begin(this);
		}
		else {
			Fetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
		}
	}
	
	private void OnJobFetch(ZIJob job) {
		job.eventFetch -= OnJobFetch;
		
		if (job.isSuccessful) {
			TickJobEnumerator();
		}
		else {
			// The failed child's code becomes the sequence's answer, and the children after it are
			// never begun.
			ZIPhotonJob photonJob = (ZIPhotonJob)job;
			Fetch(new ZPhotonAns(photonJob.photonAnsCode));
		}
	}
}

public abstract class ZPhotonJobWithCore<TAns, TCore>: ZPhotonJobParallel<TAns> where TAns:ZPhotonAns where TCore:ZPhotonJob<TAns> {
	public ZPhotonJobWithCore(TCore core) {
		_core = core;
	}
	
	protected sealed override void DoBegin() {
		_core.eventFetch += OnCoreFetch;
		_core.Begin(this);
	}
	
	protected sealed override void DoFetch(TAns ans) {
		_core.eventFetch -= OnCoreFetch;
	}
	
	protected sealed override void DoForceFetch(ZPhotonAnsCode ansCode, ref ZIJob restoringJob) {
		_core.eventFetch -= OnCoreFetch;
		// The core is only detached, not cancelled; the caller receives a ZJobWaitJob built on it
		// through restoringJob.
		restoringJob = new ZJobWaitJob(_core);
	}
	
	private void OnCoreFetch(ZIJob job) {
		// The core's answer object is passed on unchanged as this job's answer.
		TCore core = (TCore)job;
		Fetch(core.ans);
	}
	
	private TCore _core;
}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;

namespace JalriNor {
	/// <summary>
	/// Base of every job: begun once, fetched once with an answer. Its coroutines run on a script that
	/// JalriNorJobManager lends it until the fetch.
	/// </summary>
	public abstract class ZJob<TAns> : ZIJob where TAns : ZAns {
		private ZIJob _parentJob;
		private bool _isBegun;
		private bool _isFetched;
		private TAns _ans;
		private JalriNorJobScript _jobScript;

		public event Action<ZIJob> eventFetch;

		#region Main logic

		public bool isBegun {
			get { return _isBegun; }
		}

		public bool isFetched {
			get { return _isFetched; }
		}

		public bool isSuccessful {
			get { return _isFetched && _ans.isSuccessful; }
		}

		public TAns ans {
			get { return _ans; }
		}

		#endregion

		#region Jobs tree

		public ZIJob GetParentJob() {
			return _parentJob;
		}

		public void Begin() {
			Begin( null );
		}

		public virtual void Begin( ZIJob parentJob ) {
			_parentJob = parentJob;
			_isBegun = true;
			DoBegin();
		}

		public bool IsAncestor( ZIJob job ) {
			for ( ZIJob it = _parentJob; it != null; it = it.GetParentJob() ) {
				if ( it == job ) {
					return true;
				}
			}
			return false;
		}

		public bool IsAnyAncestor( HashSet<ZIJob> setJobs ) {
			for ( ZIJob it = _parentJob; it != null; it = it.GetParentJob() ) {
				if ( setJobs.Contains( it ) ) {
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Implementation

		protected virtual void DoBegin() {}

		protected virtual void DoFetch( TAns ans ) {}

		/// <summary>
		/// The normal finish. Only the first answer counts: callbacks that arrive after the fetch are
		/// dropped.
		/// </summary>
		protected virtual void Fetch( TAns ans ) {
			if ( _isFetched ) {
				return;
			}
			DoFetch( ans );
			InnerFetch( ans );
		}

		/// <summary>
		/// The tail shared by Fetch and the forced fetches: stores the answer, stops the job's
		/// coroutines, returns its script and tells the listeners.
		/// </summary>
		protected void InnerFetch( TAns ans ) {
			if ( _isFetched ) {
				return;
			}
			_ans = ans;
			_isFetched = true;

			if ( _jobScript != null ) {
				_jobScript.StopAllCoroutines();
				ZScriptEgoist<JalriNorJobManager>.sharedInstance.FreeScript( _jobScript );
				_jobScript = null;
			}

			if ( eventFetch != null ) {
				eventFetch( this );
			}
		}

		protected Coroutine StartCoroutine( IEnumerator routine ) {
			if ( _jobScript == null ) {
				_jobScript = ZScriptEgoist<JalriNorJobManager>.sharedInstance.AllocateScript( this );
			}
			return _jobScript.StartCoroutine( routine );
		}

		#endregion

		#region Waiting (a coroutine yields these)

		/// <summary>
		/// Begins the job as a child of this one at once; the answer waits until it is fetched.
		/// </summary>
		protected IEnumerator BeginAndWaitJob( ZIJob job ) {
			job.Begin( this );
			return WaitJob( job );
		}

		protected IEnumerator WaitJob( ZIJob job ) {
			while ( !job.isFetched ) {
				yield return null;
			}
		}

		protected IEnumerator BeginAndWaitFirstJob( ZIJob job1, ZIJob job2 ) {
			job1.Begin( this );
			job2.Begin( this );
			return WaitFirstJob( job1, job2 );
		}

		protected IEnumerator WaitFirstJob( ZIJob job1, ZIJob job2 ) {
			while ( !job1.isFetched && !job2.isFetched ) {
				yield return null;
			}
		}

		#endregion
	}

	public static class ZJobExt {
		/// <summary>
		/// The same wait for a script's own coroutine: the job begins at once, with no parent.
		/// </summary>
		public static IEnumerator BeginAndWaitJob( this MonoBehaviour script, ZIJob job ) {
			job.Begin();
			return WaitJob( job );
		}

		private static IEnumerator WaitJob( ZIJob job ) {
			while ( !job.isFetched ) {
				yield return null;
			}
		}
	}
}

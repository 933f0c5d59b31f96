using System;
using System.Collections;
using System.Collections.Generic;

namespace JalriNor {
	/// <summary>
	/// Rival jobs, one at a time in the order they came: the head is executed, and the next one only
	/// after the head is fetched. A job fetched while it still waits is dropped unexecuted.
	/// </summary>
	public class ZJobContainerQueue<T> where T : ZIJob {
		private List<ZJobContainerEntry<T>> _entries = new List<ZJobContainerEntry<T>>();

		public void Add( T job, Action funcExecute ) {
			_entries.Add( new ZJobContainerEntry<T>( job, funcExecute ) );
		}

		public void TickContainer() {
			while ( _entries.Count > 0 ) {
				ZJobContainerEntry<T> head = _entries[0];
				if ( !head.isExecuted && !head.job.isFetched ) {
					head.Execute();
				}
				if ( !head.job.isFetched ) {
					break;
				}
				_entries.Remove( head );
			}
		}
	}

	/// <summary>
	/// Parallel jobs: all run at once; fetched ones are dropped on the tick.
	/// </summary>
	public class ZJobContainerSet<T> : IEnumerable<T> where T : ZIJob {
		private List<T> _jobs = new List<T>();

		public void Add( T job ) {
			_jobs.Add( job );
		}

		public void TickContainer() {
			_jobs.RemoveAll( job => job.isFetched );
		}

		/// <summary>
		/// The running jobs, read from a copy, so a job may begin or end others while it is visited.
		/// </summary>
		public IEnumerator<T> GetEnumerator() {
			foreach ( T job in _jobs.ToArray() ) {
				if ( !job.isFetched ) {
					yield return job;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Rival jobs by families: a waiting job runs once no job is executing, in the order they came,
	/// but a job descended from an executing one runs at once, since that ancestor waits for it.
	/// </summary>
	public class ZJobContainerFamilyQueue<T> : IEnumerable<T> where T : ZIJob {
		private List<ZJobContainerEntry<T>> _entries = new List<ZJobContainerEntry<T>>();

		public void Add( T job, Action funcExecute ) {
			_entries.Add( new ZJobContainerEntry<T>( job, funcExecute ) );
		}

		public void TickContainer() {
			ZJobContainerEntry<T> next = FindNext();
			while ( next != null ) {
				next.Execute();
				next = FindNext();
			}
			_entries.RemoveAll( entry => entry.job.isFetched );
		}

		/// <summary>
		/// The executing jobs, read from a copy, so a job may begin or end others while it is visited.
		/// </summary>
		public IEnumerator<T> GetEnumerator() {
			foreach ( ZJobContainerEntry<T> entry in _entries.ToArray() ) {
				if ( entry.isExecuted && !entry.job.isFetched ) {
					yield return entry.job;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		private ZJobContainerEntry<T> FindNext() {
			HashSet<ZIJob> executing = new HashSet<ZIJob>();
			foreach ( ZJobContainerEntry<T> entry in _entries ) {
				if ( entry.isExecuted && !entry.job.isFetched ) {
					executing.Add( entry.job );
				}
			}

			foreach ( ZJobContainerEntry<T> entry in _entries ) {
				if ( entry.isExecuted || entry.job.isFetched ) {
					continue;
				}
				if ( executing.Count == 0 || entry.job.IsAnyAncestor( executing ) ) {
					return entry;
				}
			}
			return null;
		}
	}

	internal class ZJobContainerEntry<T> where T : ZIJob {
		public readonly T job;
		private readonly Action _funcExecute;
		private bool _isExecuted;

		public ZJobContainerEntry( T job, Action funcExecute ) {
			this.job = job;
			_funcExecute = funcExecute;
		}

		public bool isExecuted {
			get { return _isExecuted; }
		}

		public void Execute() {
			_isExecuted = true;
			_funcExecute();
		}
	}
}

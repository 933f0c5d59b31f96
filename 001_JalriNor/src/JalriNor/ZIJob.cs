using System;
using System.Collections.Generic;

namespace JalriNor
{
	/// <summary>
	/// Represents a job.
	/// </summary>
    public interface ZIJob
    {
		// As if delegate
		/// <summary>
		/// Occurs when event fetch.
		/// </summary>
		event Action<ZIJob> eventFetch;
		
		// Main logic
		#region Main logic
		/// <summary>
		/// Gets a value indicating whether this job is begun.
		/// </summary>
		/// <value><c>true</c> if this instance is begun; otherwise, <c>false</c>.</value>
		bool isBegun { get; }

		/// <summary>
		/// Gets a value indicating whether this job is fetched.
		/// </summary>
		/// <value><c>true</c> if this instance is fetched; otherwise, <c>false</c>.</value>
		bool isFetched { get; }

		/// <summary>
		/// Gets a value indicating whether this job is successful.
		/// </summary>
		/// <value><c>true</c> if this instance is successful; otherwise, <c>false</c>.</value>
		bool isSuccessful { get; }
		#endregion

		#region Jobs tree
		/// <summary>
		/// Gets the parent job.
		/// </summary>
		/// <returns>The parent job.</returns>
		ZIJob GetParentJob();

		/// <summary>
		/// Begins job.
		/// </summary>
		/// <param name="parentJob">Parent job.</param>
	    void Begin(ZIJob parentJob);

        /// <summary>
        /// Begins the job with no parent job.
        /// </summary>
        void Begin();
	    
		/// <summary>
		/// Determines whether specified job is ancestor of this job.
		/// </summary>
		/// <returns><c>true</c> if job is ancestor; otherwise, <c>false</c>.</returns>
		/// <param name="job">Job.</param>
		bool IsAncestor(ZIJob job);

		/// <summary>
		/// Determines whether any of specified jobs is ancestor of this job.
		/// </summary>
		/// <returns><c>true</c> if any of jobs is ancestor; otherwise, <c>false</c>.</returns>
		/// <param name="setJobs">Set of jobs.</param>
		bool IsAnyAncestor(HashSet<ZIJob> setJobs);
		#endregion
    }
}

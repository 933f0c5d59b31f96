/*
 * Wraps releasable resources behind a single Free call: the base marks the object as freed, then
 * the subclass releases either an activity entry or a Photon job and returns a job to wait on, or
 * null when there is nothing to wait for.
 */
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Photon;

using UnityEngine;

namespace NorroRel
{
	// Base Class
	public abstract class ZResource
	{
		public bool _isFree = false;
		
		public ZIJob Free()
		{
			// The flag is set before DoFree runs, so it reads true even if DoFree throws.
			_isFree = true;
			ZIJob jobFree = DoFree();
			return jobFree;
		}
		
		protected abstract ZIJob DoFree();
	}
}


// Activity
namespace NorroRel
{
	internal class ZResourceActivity : ZResource
	{
		public ZResourceActivity(ZActivityUtility.Entry activityEntry)
		{
			_activityEntry = activityEntry;
		}
		
		protected override ZIJob DoFree()
		{
			ZActivityUtility.TryReleaseActivityForEntry(_activityEntry);
			return null;
		}
		
		ZActivityUtility.Entry _activityEntry;
	}
}


// Photon Job
namespace NorroRel
{
	internal class ZResourcePhotonJob : ZResource
	{
		public ZResourcePhotonJob(ZIPhotonJob photonJob, ZPhotonAnsCode forceAnsCode)
		{
			_photonJob = photonJob;
			_forceAnsCode = forceAnsCode;
		}
		
		protected override ZIJob DoFree()
		{
			ZIJob jobTryForceFetch = null;
			
			// A job that has not begun is left alone and null is returned; otherwise ForceFetch
			// with the stored answer code may hand back a job through the ref argument.
			if (_photonJob.isBegun)
			{
				_photonJob.ForceFetch(_forceAnsCode, ref jobTryForceFetch);
			}
			
			return jobTryForceFetch;
		}
		
		ZIPhotonJob _photonJob;
		ZPhotonAnsCode _forceAnsCode;
	}
}

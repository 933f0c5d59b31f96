/*
 * Base for impacts that stay attached to a keeper. Attach and AttachWithOwnage pass InnerAttach to
 * the keeper's RequestAttach, and the detach calls pass InnerDetach or InnerForceDetach to
 * AcceptDetach, so the keeper decides when those callbacks run. Attaching stores the keeper,
 * starts a timed coroutine when duration is positive, begins the async action, calls DoAttach and
 * raises eventAttach. When the time runs out the coroutine detaches and destroys the object, and a
 * duration of zero means the impact stays until it is detached.
 */
using System;
using System.Collections;
using UnityEngine;
using JalriNor.Model;


public abstract class ZGDfiImpactState : ZGDfiImpact
{
	public enum NetworkMode
	{
		MasterOnly,
		MasterAndSlave
	}

	[SerializeField]
	[HideInInspector]
	[ZGDfiAttFieldStat("Duration")]
	private ZSmartFloat _duration = new ZSmartFloat(0f);

	public string rivalTag = string.Empty;

	public string asyncAction = string.Empty;

	public Action<ZGDfiImpactState> eventAttach = delegate
	{
	};

	public Action<ZGDfiImpactState> eventDetach = delegate
	{
	};

	public ZGDfiActor.StatusType actorStatus;

	public NetworkMode networkMode;

	private bool _isAttached;

	private ZGDfiIImpactStateKeeper _keeper;

	private bool _isDurationDestroyScheduled;

	public ZGDfiActor keeperActor
	{
		get
		{
			ZGDfiActor actor = _keeper.actor;
			return actor;
		}
	}

	public float duration
	{
		get
		{
			return _duration.value;
		}
	}

	public bool isAttached
	{
		get
		{
			return _isAttached;
		}
	}

	public bool isInfinite
	{
		get
		{
			return _duration.value == 0f;
		}
	}

	/// <summary>
	/// Also makes the keeper's actor the owner, whereas Attach leaves ownerActor unchanged.
	/// </summary>
	public void AttachWithOwnage(ZGDfiIImpactStateKeeper keeper)
	{
		ownerActor = keeper.actor;
		keeper.RequestAttach(this, InnerAttach);
	}

	public void Attach(ZGDfiIImpactStateKeeper keeper)
	{
		keeper.RequestAttach(this, InnerAttach);
	}

	/// <summary>
	/// Needs a keeper stored by an earlier attach. Unlike Detach, it cancels any pending timed
	/// destroy.
	/// </summary>
	public void ForceDetach()
	{
		_keeper.AcceptDetach(this, InnerForceDetach);
	}

	public void ForceDetachAndDestroy()
	{
		ForceDetach();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected void Detach()
	{
		_keeper.AcceptDetach(this, InnerDetach);
	}

	protected virtual void InnerAttach(ZGDfiIImpactStateKeeper keeper)
	{
		_isAttached = true;
		_keeper = keeper;
		if (duration > 0f)
		{
			ScheduleDurationDestroy();
		}
		TryBeginAsyncAction();
		DoAttach();
		eventAttach(this);
	}

	/// <summary>
	/// eventDetach and the async action end run while the keeper is still stored, so listeners and
	/// DoDetach can still reach keeperActor.
	/// </summary>
	protected virtual void InnerDetach()
	{
		eventDetach(this);
		TryEndAsyncAction();
		DoDetach();
		_isAttached = false;
		_keeper = null;
	}

	protected virtual void InnerForceDetach()
	{
		TryCancelDurationDestroy();
		eventDetach(this);
		TryEndAsyncAction();
		DoForceDetach();
		_isAttached = false;
		_keeper = null;
	}

	protected virtual void DoAttach()
	{
	}

	protected virtual void DoDetach()
	{
	}

	/// <summary>
	/// By default a forced detach undoes the same things a normal one does.
	/// </summary>
	protected virtual void DoForceDetach()
	{
		DoDetach();
	}

	private void ScheduleDurationDestroy()
	{
		_isDurationDestroyScheduled = true;
		// Started by name so that StopCoroutine with the same name can cancel it.
		StartCoroutine("CoDurationDestroy");
	}

	private void CancelDurationDestroy()
	{
		_isDurationDestroyScheduled = false;
		StopCoroutine("CoDurationDestroy");
	}

	private void TryCancelDurationDestroy()
	{
		if (_isDurationDestroyScheduled)
		{
			CancelDurationDestroy();
		}
	}

	private IEnumerator CoDurationDestroy()
	{
		yield return new WaitForSeconds(duration);
		// Cleared first, so the detach that follows does not try to stop this coroutine while it
		// is running.
		_isDurationDestroyScheduled = false;
		Detach();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void TryBeginAsyncAction()
	{
		// An empty or null action name skips the async action entirely.
		if (asyncAction != null && asyncAction != string.Empty)
		{
			_keeper.actor.aspectAction.BeginActionAsync(asyncAction);
		}
	}

	private void TryEndAsyncAction()
	{
		if (asyncAction != null && asyncAction != string.Empty)
		{
			_keeper.actor.aspectAction.TryEndActyonAsync(asyncAction);
		}
	}
}

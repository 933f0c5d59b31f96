/*
 * Projectile impact. Emit sets the rigidbody velocity, activates the offence trigger with this
 * shell as its impact, starts the "emit" action and raises eventImpactEmitted. Kill runs DoKill,
 * raises eventImpactKilled and destroys the object, and TryKill kills only while the state is
 * Emmited. Visiting passes the target to innerImpact only when innerImpact's own apply rule
 * accepts it.
 */
using System;
using JalriNor.Unity3d.Components;
using UnityEngine;

[RequireComponent(typeof(ZGDfiAspectAction))]
[RequireComponent(typeof(ZAspectSound))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ZGDfiOffenceTrigger))]
public class ZGDfiImpactShell : ZGDfiImpactBridgeSimpleSimple
{
	private enum StateType
	{
		Inactive,
		Emmited,
		Killed
	}

	public Action<ZGDfiImpactShell> eventImpactEmitted = delegate
	{
	};

	public Action<ZGDfiImpactShell> eventImpactKilled = delegate
	{
	};

	public Action<ZGDfiImpactShell> eventImpactDestroyed = delegate
	{
	};

	private ZGDfiOffenceTrigger _offenceTrigger;

	private ZGDfiAspectAction _aspectAction;

	private StateType _curState;

	protected ZGDfiAspectAction aspectAction
	{
		get
		{
			return _aspectAction;
		}
	}

	/// <summary>
	/// Caches the offence trigger and action aspect that the class attributes require, before Emit
	/// needs them; subclasses extend DoAwake instead.
	/// </summary>
	protected virtual void Awake()
	{
		_offenceTrigger = base.GetComponent<ZGDfiOffenceTrigger>();
		_aspectAction = base.GetComponent<ZGDfiAspectAction>();
		DoAwake();
	}

	protected virtual void DoAwake()
	{
	}

	protected virtual void OnDestroy()
	{
		// Raised on every destruction, whether it comes from Kill or from elsewhere.
		eventImpactDestroyed(this);
	}

	public void Emit(Vector3 velocity)
	{
		_curState = StateType.Emmited;
		base.rigidbody.velocity = velocity;
		_offenceTrigger.Activate(this);
		_aspectAction.BeginActionSync("emit");
		eventImpactEmitted(this);
	}

	public void Kill()
	{
		_curState = StateType.Killed;
		DoKill();
		eventImpactKilled(this);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void TryKill()
	{
		if (_curState == StateType.Emmited)
		{
			Kill();
		}
	}

	protected virtual void DoKill()
	{
	}

	protected override void DoVisit(GameObject other)
	{
		if (innerImpact.ShouldVisit(other))
		{
			innerImpact.Visit(other);
		}
	}
}

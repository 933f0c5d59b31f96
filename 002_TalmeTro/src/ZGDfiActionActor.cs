using UnityEngine;
using JalriNor.Unity3d;

/// <summary>
/// An action of the actor prefab's tree, on the node that the modes name ("land_stand",
/// "attack_land_combo_1_hit", "shield_land", "dash_move", "death_hit"...). It runs for its clip's
/// length, or with no length (a stand, charge, shield or death node) until it is ended. While it
/// runs, its state mask, when it has one, lies on the actor's mask stack; a node that sets the
/// velocity gives it to the actor as it begins (a dash); a hit node switches its offence trigger on
/// with its hit for the hit's window, and the dispatcher tells when the actor's hit action begins and
/// ends, so that others (bots) can see the hit coming.
/// </summary>
internal class ZGDfiActionActor : ZGDfiActionSimple
{
	/// <summary>
	/// The clip's length in seconds; 0 runs until the action is ended.
	/// </summary>
	public float duration;

	public bool hasStateMask;
	public ZGDfiActor.StateMask stateMask = new ZGDfiActor.StateMask();

	public bool shouldSetVelocity;
	/// <summary>
	/// In the actor's own space: x forward, y up.
	/// </summary>
	public Vector2 velocity;

	public ZGDfiOffenceTrigger offenceTrigger;
	public ZGDfiImpactHit impactHit;
	/// <summary>
	/// The hit's window, in seconds from the action's begin.
	/// </summary>
	public float hitTimeBegin;
	public float hitTimeEnd;

	ZGDfiActor _actor;
	float _timeElapsed;
	bool _isHitActive;

	#region Action

	protected override void DoAwake()
	{
		_actor = gameObject.GetComponentInParents<ZGDfiActor>();
	}

	protected override void DoBegin()
	{
		_timeElapsed = 0f;
		if (hasStateMask)
		{
			stateMask.owner = this;
			_actor.StateMaskPush(stateMask);
		}
		if (shouldSetVelocity)
		{
			_actor.curVelocityX = velocity.x;
			_actor.curVelocityY = velocity.y;
		}
		if (impactHit != null)
		{
			ZGDfiEventDispatcher.sharedInstance.eventActorBeginHit(_actor, impactHit);
		}
	}

	protected override void DoUpdate()
	{
		_timeElapsed += Time.deltaTime;
		if (impactHit != null)
		{
			bool isInWindow = _timeElapsed >= hitTimeBegin && _timeElapsed < hitTimeEnd;
			if (isInWindow && !_isHitActive)
			{
				BeginHit();
			}
			else if (!isInWindow && _isHitActive)
			{
				EndHit();
			}
		}
		if (duration > 0f && _timeElapsed >= duration)
		{
			End();
		}
	}

	protected override void DoEnd()
	{
		if (_isHitActive)
		{
			EndHit();
		}
		if (impactHit != null)
		{
			ZGDfiEventDispatcher.sharedInstance.eventActorEndHit(_actor, impactHit);
		}
		if (hasStateMask)
		{
			_actor.StateMaskPop(this);
		}
	}

	#endregion

	#region Hit

	/// <summary>
	/// Each window hits every target once.
	/// </summary>
	void BeginHit()
	{
		_isHitActive = true;
		impactHit.ClearHittedActors();
		offenceTrigger.Activate(impactHit);
	}

	void EndHit()
	{
		_isHitActive = false;
		offenceTrigger.Deactivate();
	}

	#endregion
}

/*
 * While attached, listens on the shared event dispatcher for land state switches of its keeper
 * actor. Entering Stand attaches a fresh SmartClone of innerImpact to the keeper's impact aspect,
 * and leaving Stand force-detaches and destroys that clone. If the clone detaches by itself, the
 * handler clears the active state so that the next Stand attaches a new one. Detaching or
 * destroying this object unsubscribes it.
 */
using UnityEngine;

internal class ZGDfiImpactWhileIdle : ZGDfiImpactBridgeStateState
{
	private bool _isSubscribed;

	private bool _isActivated;

	private ZGDfiImpactState _attachedImpact;

	private void OnDestroy()
	{
		TryUnsubscribe();
	}

	protected override void DoVisit(GameObject other)
	{
	}

	protected override void DoAttach()
	{
		Subscribe();
	}

	protected override void DoDetach()
	{
		TryUnsubscribe();
		// An active clone is also removed on detach.
		if (_isActivated)
		{
			Deactivate();
		}
	}

	private void Subscribe()
	{
		_isSubscribed = true;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterLandStateSwitch += OnModeMasterLandSwitchState;
	}

	private void Unsubscribe()
	{
		_isSubscribed = false;
		if (JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorModeMasterLandStateSwitch -= OnModeMasterLandSwitchState;
		}
	}

	private void TryUnsubscribe()
	{
		if (_isSubscribed)
		{
			Unsubscribe();
		}
	}

	private void Activate()
	{
		_isActivated = true;
		_attachedImpact = (ZGDfiImpactState)innerImpact.SmartClone();
		_attachedImpact.eventDetach += OnAttachedImpactDetach;
		_attachedImpact.Attach(keeperActor.aspectImpact);
	}

	private void Deactivate()
	{
		_isActivated = false;
		// Unsubscribing first keeps the detach event raised by ForceDetachAndDestroy from reaching
		// OnAttachedImpactDetach.
		_attachedImpact.eventDetach -= OnAttachedImpactDetach;
		_attachedImpact.ForceDetachAndDestroy();
		_attachedImpact = null;
	}

	private void OnModeMasterLandSwitchState(ZGDfiActor actor, ZGDfiActorModeMasterLand.StateType stateType)
	{
		if (keeperActor == actor)
		{
			bool flag = stateType == ZGDfiActorModeMasterLand.StateType.Stand;
			// Acts only when the state changes, so repeated Stand events never attach a second
			// clone.
			if (_isActivated != flag)
			{
				if (flag)
				{
					Activate();
				}
				else
				{
					Deactivate();
				}
			}
		}
	}

	private void OnAttachedImpactDetach(ZGDfiImpact impact)
	{
		_isActivated = false;
		_attachedImpact = null;
	}
}

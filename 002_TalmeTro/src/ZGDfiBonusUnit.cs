/*
 * A pickable bonus that reports its first touch and applies its effect on request: Awake activates
 * the offence trigger with this impact, the first DoVisit raises eventPickedUp with the toucher's
 * actor, and Apply later passes the effect to innerImpact, plays the pick_up action and reports
 * the pickup to the shared event dispatcher.
 */
using UnityEngine;
using System;
using JalriNor.Unity3d;
using JalriNor.Skeleton;
using JalriNor.Unity3d.Components;

[RequireComponent(typeof(ZAspectSound))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(ZGDfiAspectAction))]
[RequireComponent(typeof(ZGDfiOffenceTrigger))]
public class ZGDfiBonusUnit : ZGDfiImpact
{

	public enum Type
	{
		Bomb,
		Chest,
		Health,
		Rage,
		Shield,
		Speed,
		Strenght,
		Xp,
	}

	#region Inspector
	public ZGDfiImpact innerImpact;
	#endregion

	[SerializeField]
	Type _type;
	public Type type {
		get { return _type; }
	}

	#region Event

	Action<ZGDfiBonusUnit, ZGDfiActor> _eventPickedUp = delegate {};

	public event Action<ZGDfiBonusUnit, ZGDfiActor> eventPickedUp {
		add { _eventPickedUp += value; }
		remove { _eventPickedUp -= value; }
	}

	#endregion

	ZGDfiAspectAction _aspectAction;
	Boolean _isPickedUp;

	void Awake()
	{
		_aspectAction = GetComponent<ZGDfiAspectAction>();
		var trigger = GetComponent<ZGDfiOffenceTrigger>();
		trigger.Activate(this);
	}

	public override string ToString()
	{
		return String.Format("ZGDfiBonusUnit(name = {0})", name);
	}

	public override void MultiplyEffectBy(float multFactor)
	{
		// Multipliers go to innerImpact; with none set the call does nothing.
		if (innerImpact != null) {
			innerImpact.MultiplyEffectBy(multFactor);
		}
	}

	protected override void DoVisit(GameObject other)
	{
		// Later visits are ignored, so a unit reports at most one pickup even if several objects
		// touch it.
		if (!_isPickedUp) {
			_isPickedUp = true;
			var actor = other.GetScriptOfType<ZGDfiActor>();
			_eventPickedUp(this, actor);
		}
	}

	public void Apply(ZGDfiActor actor)
	{
		innerImpact.Visit(actor.gameObject);
		_aspectAction.BeginActionSync("pick_up");
		ZGDfiEventDispatcher.sharedInstance.eventBonusPicked(name, actor);
	}

}

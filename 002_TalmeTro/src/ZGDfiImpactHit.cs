/*
 * A hit whose visit lets the target's hit delegate handle it and, only if handled, updates both
 * sides' rage, heals the owner by lifesteal and passes the target to innerImpact. Damage, angle,
 * velocity, rage amounts, hit duration and lifesteal are stats whose values include modifiers, and
 * MultiplyEffectBy scales only damage. Each object is hit at most once until ClearHittedActors
 * empties the record.
 */
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Model;
using JalriNor.Unity3d;

public class ZGDfiImpactHit : ZGDfiImpact
{
	public enum Type
	{
		Simple,
		Smash,
		Dash,
		Ultimate
	}

	public enum PowerType
	{
		Weak,
		Strong
	}

	public const string statKeyDamage = "Damage";

	public ZGDfiImpact innerImpact;

	[SerializeField]
	[ZGDfiAttFieldStat("Damage")]
	[HideInInspector]
	private ZSmartFloat _damage = new ZSmartFloat(0f);

	[SerializeField]
	[ZGDfiAttFieldStat("HitAngle")]
	[HideInInspector]
	private ZSmartFloat _hitAngle = new ZSmartFloat(0f);

	[SerializeField]
	[ZGDfiAttFieldStat("HitVelocity")]
	[HideInInspector]
	private ZSmartFloat _hitVelocity = new ZSmartFloat(0f);

	[SerializeField]
	[HideInInspector]
	[ZGDfiAttFieldStat("RageCountOffender")]
	private ZSmartFloat _rageCountOffender = new ZSmartFloat(0f);

	[ZGDfiAttFieldStat("RageCountDefender")]
	[UnityEngine.HideInInspector]
	[SerializeField]
	private ZSmartFloat _rageCountDefender = new ZSmartFloat(0f);

	[SerializeField]
	[UnityEngine.HideInInspector]
	[ZGDfiAttFieldStat("TakeHitDuration")]
	private ZSmartFloat _takeHitDuration = new ZSmartFloat(0f);

	[SerializeField]
	[ZGDfiAttFieldStat("LifestealFactor")]
	[UnityEngine.HideInInspector]
	private ZSmartFloat _lifestealFactor = new ZSmartFloat(0f);

	public Type type;

	public PowerType powerType;

	/// <summary>
	/// Set just before the target's delegate handles the hit, so the delegate can read it through
	/// hitDirection.
	/// </summary>
	private ZDirHoriz _hitDirection;

	private ICollection<GameObject> _hittedObjects = new HashSet<GameObject>();

	public bool isShieldBreak;

	public Transform sourceTransform
	{
		get
		{
			return base.transform.root;
		}
	}

	public bool isFlip
	{
		get
		{
			// Only a strictly positive angle counts as flipped.
			return hitAngle > 0f;
		}
	}

	public bool isStrong
	{
		get
		{
			return powerType == PowerType.Strong;
		}
	}

	public float damage
	{
		get
		{
			return _damage.value;
		}
	}

	public float hitAngle
	{
		get
		{
			return _hitAngle.value;
		}
	}

	public float hitVelocity
	{
		get
		{
			return _hitVelocity.value;
		}
	}

	public float rageCountOffender
	{
		get
		{
			return _rageCountOffender.value;
		}
	}

	public float rageCountDefender
	{
		get
		{
			return _rageCountDefender.value;
		}
	}

	public float takeHitDuration
	{
		get
		{
			return _takeHitDuration.value;
		}
	}

	public float lifestealFactor
	{
		get
		{
			return _lifestealFactor.value;
		}
	}

	public ZDirHoriz hitDirection
	{
		get
		{
			return _hitDirection;
		}
	}

	public override string ToString()
	{
		string result = string.Format("{0}: damage={1}, angle={2}, velocity={3}, AT={4}", GetType().ToString(), damage, hitAngle, hitVelocity, applyType);
		return result;
	}

	public override void MultiplyEffectBy(float multFactor)
	{
		_damage.AddModifier(new ZSmartFloatMult(multFactor));
	}

	protected override void DoVisit(GameObject other)
	{
		// An owner whose strategy forbids hitting other actors makes the whole visit a no-op, and
		// no target is recorded.
		if (!ownerActor.strategy.permitions.couldHitOtherActors)
		{
			return;
		}
		bool flag = !_hittedObjects.Contains(other);
		if (flag)
		{
			_hittedObjects.Add(other);
			// Right when the owner stands left of the target; equal x positions give Left.
			_hitDirection = ((!(ownerActor.transform.position.x < other.transform.position.x)) ? ZDirHoriz.Left : ZDirHoriz.Right);
			bool isHanled = false;
			float networkValue = 0f;
			ZGDfiIHitDelegate scriptOfType = other.GetScriptOfType<ZGDfiIHitDelegate>();
			// The delegate reports whether it took the hit and may return a value through
			// networkValue, which lifesteal prefers over the raw damage.
			scriptOfType.HandleHit(this, out isHanled, out networkValue);
			if (isHanled)
			{
				ZGDfiActorAspectRage component = other.GetComponent<ZGDfiActorAspectRage>();
				if (component != null)
				{
					component.HandelHitAsDefender(this);
				}
				if (ownerActor != null)
				{
					ownerActor.aspectRage.HandelHitAsOffender(this);
					if (lifestealFactor > 0f)
					{
						// With no value returned, lifesteal falls back to damage times a constant
						// factor. For example, a returned value of 30 and a lifesteal factor of
						// 0.2 heal the owner by 6.
						if (networkValue == 0f)
						{
							networkValue = damage * TalmeTro.ZConst.actorLifestealNetworkFactor;
						}
						float delta = networkValue * lifestealFactor;
						ownerActor.aspectHealth.AddHp(delta);
					}
				}
				if (innerImpact != null)
				{
					// The inner impact is visited without its own ShouldVisit check.
					innerImpact.Visit(other);
				}
			}
		}
	}

	public void ClearHittedActors()
	{
		_hittedObjects.Clear();
	}
}

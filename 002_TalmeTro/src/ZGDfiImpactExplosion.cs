/*
 * Grows its sphere collider from minRadius to maxRadius at a steady rate over duration. It also
 * gives itself a ZGDfiLifeTime with the same duration.
 */
using UnityEngine;
using JalriNor.Model;
using JalriNor.Global;
using JalriNor.Unity3d;
using JalriNor.Resource;

[RequireComponent(typeof(SphereCollider))]
public class ZGDfiImpactExplosion : ZGDfiImpactShell {
	private float _blastRate;
	private SphereCollider _sphereCollider;

	[SerializeField][HideInInspector][ZGDfiAttFieldStat("MinRadius")]
	private ZSmartFloat _minRadius = new ZSmartFloat(0.3f);

	[SerializeField][HideInInspector][ZGDfiAttFieldStat("MaxRadius")]
	private ZSmartFloat _maxRadius = new ZSmartFloat(3f);

	[SerializeField][HideInInspector][ZGDfiAttFieldStat("Duration")]
	private ZSmartFloat _duration = new ZSmartFloat(1f);

	protected override void DoAwake() {
		_sphereCollider = collider as SphereCollider;
		_sphereCollider.radius = minRadius;

		// Defaults: (3 - 0.3) / 1 = 2.7 units per second.
		_blastRate = (maxRadius - minRadius) / duration;
	}

	private void Start() {
		ZGDfiLifeTime lifeTime = gameObject.AddComponent<ZGDfiLifeTime>();
		lifeTime.duration = duration;
	}
	
	private void FixedUpdate() {
		float dr = Time.fixedDeltaTime * _blastRate;
		// Clamps the last step so the radius stops exactly at maxRadius. With the defaults and a
		// 0.02 s fixed step, each step adds 0.054, reaching 3 after 50 steps.
		if (dr > maxRadius - _sphereCollider.radius) {
			dr = maxRadius - _sphereCollider.radius;
		}

		if (dr > 0f) {
			_sphereCollider.radius += dr;
		}
	}

	public float minRadius {
		get { return _minRadius.value; }
	}

	public float maxRadius {
		get { return _maxRadius.value; }
	}

	public float duration {
		get { return _duration.value; }
	}
}

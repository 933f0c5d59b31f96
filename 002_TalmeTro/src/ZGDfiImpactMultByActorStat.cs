using UnityEngine;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;

public class ZGDfiImpactMultByActorStat : ZGDfiImpactBridgeSimpleSimple {
	private bool _isVisited = false;

	[HideInInspector]
	public string statKey = string.Empty;

	/// <summary>
	/// The target must be an actor that has the stat named by statKey; its value scales the inner
	/// impact before the visit.
	/// </summary>
	protected override void DoVisit(GameObject other) {
		ZGDfiActor otherActor = other.GetScriptOfType<ZGDfiActor>();

		_isVisited = true;
		ZSmartFloat stat = otherActor.GetStat(statKey);

		float factor = stat.value;
		innerImpact.MultiplyEffectBy(factor);
		innerImpact.Visit(other);
		// The factor is taken back after the visit, so it does not build up over later targets.
		if (factor != 0f) {
			innerImpact.MultiplyEffectBy(1f / factor);
		}
	}

	public bool isVisited {
		get { return _isVisited; }
	}

}

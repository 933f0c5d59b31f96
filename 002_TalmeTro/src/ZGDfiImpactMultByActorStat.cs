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

		innerImpact.MultiplyEffectBy(stat.value);
		innerImpact.Visit(other);
	}

	public bool isVisited {
		get { return _isVisited; }
	}

}

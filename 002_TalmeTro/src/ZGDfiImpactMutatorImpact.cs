/*
 * Mutator that modifies the impacts found in the keeper actor's impact aspect for each path in
 * impactPathes, one keeper per path, in order.
 */
using System.Collections.Generic;

public class ZGDfiImpactMutatorImpact : ZGDfiImpactMutator
{
	[UnityEngine.HideInInspector]
	public string className = string.Empty;

	public string[] impactPathes;

	protected override IEnumerable<ZGDfiIStatKeeper> GetStatKeepers()
	{
		List<ZGDfiIStatKeeper> list = new List<ZGDfiIStatKeeper>();
		string[] array = impactPathes;
		foreach (string actionPath in array)
		{
			ZGDfiImpact actionImpactByPath = keeperActor.aspectImpact.GetActionImpactByPath<ZGDfiImpact>(actionPath);
			list.Add(actionImpactByPath);
		}
		return list;
	}
}

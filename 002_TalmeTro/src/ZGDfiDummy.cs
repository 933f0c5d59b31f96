using UnityEngine;

/// <summary>
/// A training dummy of the challenge arena (scene object), a cursor target that is no actor; the
/// HUD cursor shows the dummy icon for it. Hits reach it through the defence trigger under it, as
/// they reach an actor, and it takes their damage; when its hp is gone it is destroyed and the
/// dispatcher tells that a dummy was killed.
/// </summary>
public class ZGDfiDummy : MonoBehaviour, ZGDfiIHitDelegate
{
	public float hp = 100f;

	#region ZGDfiIHitDelegate

	public void HandleHit(ZGDfiImpactHit impactHit, out bool outIsHitTaken, out float outRealDamage)
	{
		outIsHitTaken = hp > 0f;
		outRealDamage = outIsHitTaken ? impactHit.damage : 0f;
		hp -= outRealDamage;
		if (outIsHitTaken && hp <= 0f)
		{
			Destroy(gameObject);
			ZGDfiEventDispatcher.sharedInstance.eventDummyKilled();
		}
	}

	#endregion
}

/// <summary>
/// Handles a hit; the out values report whether it was taken and the real damage.
/// </summary>
public interface ZGDfiIHitDelegate
{
	// METHODS
	void HandleHit(ZGDfiImpactHit impactHit, out bool outIsHitTaken, out float outRealDamage);
}

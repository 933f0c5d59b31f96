/// <summary>
/// Attachable impact whose MultiplyEffectBy scales a plain innerImpact; attaching works as in the
/// base.
/// </summary>
public abstract class ZGDfiImpactBridgeStateSimple : ZGDfiImpactState
{
	public ZGDfiImpact innerImpact;

	public override void MultiplyEffectBy(float multFactor)
	{
		innerImpact.MultiplyEffectBy(multFactor);
	}

	protected override void InnerAttach(ZGDfiIImpactStateKeeper keeper)
	{
		base.InnerAttach(keeper);
	}
}

/// <summary>
/// Button tagged with a BtnType that separates a trait row's Info and Improve actions.
/// </summary>
class ZGDfiMenuPanelTraitUpgradeCellBtn
	: ZGDfiButtonT<ZGDfiMenuPanelTraitUpgradeCellBtn.BtnType>
{
	public enum BtnType
	{
		Info,
		Improve,
	}
}

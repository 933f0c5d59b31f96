/// <summary>
/// Button types for the upgrade screen: Back, Next, None, NextMatchMaking.
/// </summary>
class ZGDfiMenuScreenUpgradeBtn
: ZGDfiButtonT<ZGDfiMenuScreenUpgradeBtn.BtnType>
{
	public enum BtnType
	{
		Back,
		Next,
		None,
		NextMatchMaking
	}
}

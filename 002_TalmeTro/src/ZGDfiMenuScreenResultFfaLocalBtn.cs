/// <summary>
/// Button tagged with a BtnType for the Menu and Replay actions of the local free-for-all result
/// screen.
/// </summary>
class ZGDfiMenuScreenResultFfaLocalBtn
	: ZGDfiButtonT<ZGDfiMenuScreenResultFfaLocalBtn.BtnType>
{
	public enum BtnType
	{
		Menu,
		Replay,
	}
}

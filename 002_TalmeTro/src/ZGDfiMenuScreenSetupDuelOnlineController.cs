/// <summary>
/// Duel-online setup screen. It reuses the FFA-online setup controller and reports SetupDuelOnline
/// as its screen type.
/// </summary>
internal class ZGDfiMenuScreenSetupDuelOnlineController : ZGDfiMenuScreenSetupFfaOnlineController
{
	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.SetupDuelOnline;
		}
	}

	private ZGDfiMatchMasterModuleFfa matchMasterModuleFfa
	{
		get
		{
			return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>();
		}
	}
}

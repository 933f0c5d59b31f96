/*
 * Module with default priority that marks the game config as a local match by setting its medium
 * type.
 */
using NorroRel;

internal class ZGDfiMatchMasterModuleLocal : ZGDfiMatchMasterModule
{
	public ZGDfiMatchMasterModuleLocal()
	{
	}

	protected override void DoAwake()
	{
		this.priority = ZGDfiMatchMasterModule.MatchMakerModulePriority.Default;
	}

	public override void SetupGpConfig(ZGpConfig gpConfig)
	{
		gpConfig.mediumType = ZMediumType.Local;
	}
}

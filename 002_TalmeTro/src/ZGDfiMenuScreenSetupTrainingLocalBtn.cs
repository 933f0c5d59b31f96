/// <summary>
/// Button typed Back or Next for the training setup screen.
/// </summary>
class ZGDfiMenuScreenSetupTrainingLocalBtn
: ZGDfiButtonT<ZGDfiMenuScreenSetupTrainingLocalBtn.BtnType>
{
	public enum BtnType
	{
		Back,
		Next
	}
}

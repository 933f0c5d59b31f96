/// <summary>
/// Button tagged with a BtnType for the Menu and Replay actions of the local challenge reward
/// screen.
/// </summary>
class ZGDfiScreenRewardChallengeLocalBtn
	: ZGDfiButtonT<ZGDfiScreenRewardChallengeLocalBtn.BtnType>
{
	public enum BtnType
	{
		Menu,
		Replay,
	}
}

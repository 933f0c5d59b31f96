/// <summary>
/// Typed button for the root menu. ZGDfiMenuScreenRootController.OnClick switches on its BtnType,
/// and the explicit numbers fix each member's value whatever the declaration order.
/// </summary>
internal class ZGDfiMenuScreenRootBtn : ZGDfiButtonT<ZGDfiMenuScreenRootBtn.BtnType>
{
	public enum BtnType
	{
		Online = 0,
		Local = 1,
		BackLocal = 2,
		BackOnline = 3,
		FfaOnline = 4,
		FfaOnlineQuick = 5,
		TeamBrawlOnline = 6,
		FfaLocal = 7,
		TeamLocal = 8,
		TrainingLocal = 9,
		Credits = 10,
		Options = 11,
		Store = 12,
		Leader = 13,
		MoveCommand = 14,
		DuelOnline = 15,
		Friends = 16,
		TrainingOnline = 17,
		ChallengeLocal = 18,
		Ach = 19,
		DailyMission = 20,
		League = 21,
		Character = 22,
		None = 23
	}
}

/// <summary>
/// Button typed by which double-XP boost duration it buys.
/// </summary>
internal class ZGDfiMenuXpBoostBtn : ZGDfiButtonT<ZGDfiMenuXpBoostBtn.BtnType> {
	public enum BtnType {
		DoubleXpDay = 0,
		DoubleXpWeek = 1,
		DoubleXpMonth = 2
	}
}

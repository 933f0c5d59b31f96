/// <summary>
/// Button type for the daily mission screen, with Back only.
/// </summary>
internal class ZGDfiMenuScreenDailyMissionBtn : ZGDfiButtonT<ZGDfiMenuScreenDailyMissionBtn.BtnType>
{
    public enum BtnType
    {
        Back,
    }
}

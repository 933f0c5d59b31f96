/// <summary>
/// Button type for the match rewards screen: upgrade, menu, replay or share.
/// </summary>
internal class ZGDfiScreenBtnMatchRewards : ZGDfiButtonT<ZGDfiScreenBtnMatchRewards.BtnType>
{
    public enum BtnType
    {
        Upgrade,
        Menu,
        Replay,
        Share,
    }
}

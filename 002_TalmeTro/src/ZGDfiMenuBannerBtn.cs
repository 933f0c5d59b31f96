/// <summary>
/// Banner button whose only type, Purchase, is handled by ZGDfiMenuBanner.OnClick.
/// </summary>
internal class ZGDfiMenuBannerBtn : ZGDfiButtonT<ZGDfiMenuBannerBtn.BtnType>
{
    public enum BtnType
    {
        Purchase,
    }
}

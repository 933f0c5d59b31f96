/// <summary>
/// Options screen button type; its enum lists the twelve actions a button can report, from Back to
/// Controls.
/// </summary>
internal class ZGDfiMenuScreenOptionsBtn : ZGDfiButtonT<ZGDfiMenuScreenOptionsBtn.BtnType>
{
    public enum BtnType
    {
        Back,
        AccountLogout,
        AccountCreate,
        Sound,
        Music,
        RestorePurchase,
        Facebook,
        ServerSelect,
        Credits,
        MoveList,
        Tutorial,
        Controls,
    }
}

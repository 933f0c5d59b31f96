/// <summary>
/// Button typed by BtnType, whose Back and Next values the online setup controller handles.
/// </summary>
internal class ZGDfiMenuScreenSetupFfaOnlineBtn : ZGDfiButtonT<ZGDfiMenuScreenSetupFfaOnlineBtn.BtnType>
{
    #region Constants

    public enum BtnType
    {
        Back,
        Next,
    }

    #endregion
}

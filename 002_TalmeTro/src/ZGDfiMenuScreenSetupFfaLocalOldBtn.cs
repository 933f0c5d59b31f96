/// <summary>
/// Button typed by BtnType, whose Back and Next values the local setup controller handles.
/// </summary>
internal class ZGDfiMenuScreenSetupFfaLocalOldBtn : ZGDfiButtonT<ZGDfiMenuScreenSetupFfaLocalOldBtn.BtnType>
{
    #region Constants

    public enum BtnType
    {
        Back,
        Next,
    }

    #endregion
}

/// <summary>
/// Button typed by BtnType, offering only Back and Next values.
/// </summary>
internal class ZGDfiMenuScreenSetupTeamLocalBtn : ZGDfiButtonT<ZGDfiMenuScreenSetupTeamLocalBtn.BtnType>
{
    #region Constants

    public enum BtnType
    {
        Back,
        Next,
    }

    #endregion
}

/// <summary>
/// Button type for the credits screen, whose only button is Back.
/// </summary>
internal class ZGDfiMenuScreenCreditsBtn : ZGDfiButtonT<ZGDfiMenuScreenCreditsBtn.BtnType>
{
    public enum BtnType
    {
        Back
    }
}

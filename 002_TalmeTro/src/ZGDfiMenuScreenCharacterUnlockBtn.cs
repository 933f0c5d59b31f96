/// <summary>
/// Button type for the character unlock screen, with Unlock only.
/// </summary>
internal class ZGDfiMenuScreenCharacterUnlockBtn : ZGDfiButtonT<ZGDfiMenuScreenCharacterUnlockBtn.BtnType>
{
    public enum BtnType
    {
        Unlock
    }
}

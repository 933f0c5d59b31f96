/// <summary>
/// Button type for the character manage screen: Back or Next.
/// </summary>
internal class ZGDfiMenuScreenCharacterManageBtn : ZGDfiButtonT<ZGDfiMenuScreenCharacterManageBtn.BtnType>
{
    public enum BtnType
    {
        Back,
        Next
    }
}

/// <summary>
/// Button type for the move command screen; its enum selects back or controls.
/// </summary>
internal class ZGDfiMenuScreenMoveCommandBtn : ZGDfiButtonT<ZGDfiMenuScreenMoveCommandBtn.BtnType>
{
    public enum BtnType
    {
        Back,
        Controls,
    }
}

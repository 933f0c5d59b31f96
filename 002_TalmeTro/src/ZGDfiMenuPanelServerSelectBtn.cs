/// <summary>
/// Button typed by an enum whose only value, Select, the server cell handles.
/// </summary>
public class ZGDfiMenuPanelServerSelectBtn : ZGDfiButtonT<ZGDfiMenuPanelServerSelectBtn.BtnType> {
    public enum BtnType {
        Select
    }
}

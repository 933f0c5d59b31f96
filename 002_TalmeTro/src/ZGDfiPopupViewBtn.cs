/// <summary>
/// Button typed by an enum with the single value Submit.
/// </summary>
public class ZGDfiPopupViewBtn : ZGDfiButtonT<ZGDfiPopupViewBtn.BtnType> {
    public enum BtnType {
        Submit,
    }
}

/// <summary>
/// Button typed by its Up or Down value, for the panel arrow delegate.
/// </summary>
internal class ZGDfiMenuClippingPanelBtn : ZGDfiButtonT<ZGDfiMenuClippingPanelBtn.BtnType> {
	public enum BtnType {
		Up = 0,
		Down = 1,
	}
}

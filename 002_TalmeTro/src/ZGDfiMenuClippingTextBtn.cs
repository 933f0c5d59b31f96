/// <summary>
/// Button typed by its Up or Down value, for the text arrow delegate.
/// </summary>
internal class ZGDfiMenuClippingTextBtn : ZGDfiButtonT<ZGDfiMenuClippingTextBtn.BtnType> {
	public enum BtnType {
		Up = 0,
		Down = 1,
	}
}

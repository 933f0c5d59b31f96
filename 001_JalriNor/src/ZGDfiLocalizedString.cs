/// <summary>
/// Pairs a localization id with its display text, read-only after construction; the parameterless
/// constructor leaves both empty.
/// </summary>
public class ZGDfiLocalizedString {
	private string _stringId = string.Empty;
	private string _text = string.Empty;

	public ZGDfiLocalizedString() {
	}

	public ZGDfiLocalizedString(string stringId, string text) {
		_stringId = stringId;
		_text = text;
	}

	public string stringId {
		get { return _stringId; }
	}

	public string text {
		get { return _text; }
	}
}

/// <summary>
/// Immutable friend record. The parameterless constructor gives an empty id and name and a null
/// context. ToString prints the id and the name.
/// </summary>
internal class ZGDfiMenuDataPlayer {
	private readonly string _friendId;
	private readonly string _friendName;
	private readonly object _context;

	public ZGDfiMenuDataPlayer() : this(string.Empty, string.Empty, null) {
	}

	public ZGDfiMenuDataPlayer(string friendId, string friendName, object context) {
		_friendId = friendId;
		_friendName = friendName;
		_context = context;
	}

	public string friendId {
		get { return _friendId; }
	}

	public string friendName {
		get { return _friendName; }
	}

	public object context {
		get { return _context; }
	}

	public override string ToString() {
		return string.Format("player id:{0} name: {1}", friendId, friendName);
	}
}

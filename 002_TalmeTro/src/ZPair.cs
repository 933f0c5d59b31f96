/// <summary>
/// Two values kept together.
/// </summary>
public class ZPair<TFirst, TSecond>
{
	/// <summary>
	/// Both fields are readonly and set only in the constructor, so a pair never changes once
	/// built.
	/// </summary>
	private readonly TFirst _first;
	private readonly TSecond _second;

	public ZPair(TFirst first, TSecond second)
	{
		_first = first;
		_second = second;
	}

	public TFirst first
	{
		get { return _first; }
	}

	public TSecond second
	{
		get { return _second; }
	}
}

namespace JalriNor.Global
{
	/// <summary>
	/// Represents the state of the touch.
	/// </summary>
	public enum ZTouchState
	{
		/// <summary>
		/// A touch goes from Begin through Exist to End.
		/// </summary>
		Begin,
		Exist,
		End
	}
}

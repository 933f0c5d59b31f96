namespace JalriNor.Model
{
	/// <summary>
	/// Represents a a cross direction.
	/// </summary>
	public enum ZDirCross
	{
		/// <summary>
		/// Horizontal is 0 and the default.
		/// </summary>
		Horizontal,
		Vertical
	}
}

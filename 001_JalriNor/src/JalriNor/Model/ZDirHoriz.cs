namespace JalriNor.Model
{
	/// <summary>
	/// Represents a horizontal direction.
	/// </summary>
	public enum ZDirHoriz
	{
		/// <summary>
		/// Left is 0.
		/// </summary>
		Left,
		Right
	}
}

namespace JalriNor.Model
{
	/// <summary>
	/// Represents a vertical direction.
	/// </summary>
	public enum ZDirVert
	{
		/// <summary>
		/// Up is 0.
		/// </summary>
		Up,
		Down
	}
}

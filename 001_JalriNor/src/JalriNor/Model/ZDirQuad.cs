namespace JalriNor.Model
{
	/// <summary>
	/// Represents a quad direction.
	/// </summary>
	public enum ZDirQuad
	{
		/// <summary>
		/// Clockwise from Up, so adding 1 mod 4 turns right: Up 0, Right 1, Down 2, Left 3.
		/// </summary>
		Up,
		Right,
		Down,
		Left,
		L = Left,
		T = Up,
		R = Right,
		B = Down
	}
}

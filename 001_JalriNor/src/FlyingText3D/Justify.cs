namespace FlyingText3D
{
	/// <summary>
	/// An enum.
	/// Specifies the justify type in the label text.
	/// </summary>
	public enum Justify
	{
		/// <summary>
		/// Left is 0, so a field that is never set justifies to the left.
		/// </summary>
		Left = 0,
		Center = 1,
		Right = 2,
	}
}

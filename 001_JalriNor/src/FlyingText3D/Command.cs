namespace FlyingText3D
{
	#region Commands
	/// <summary>
	/// An enum.
	/// The commands inside a tag.
	/// </summary>
	public enum Command
	{
		/// <summary>
		/// None is 0, the value of a field that has not been set.
		/// </summary>
		None = 0,
		Size = 1,
		Color = 2,
		Font = 3,
		Zpos = 4,
		Depth = 5,
		Space = 6,
		Justify = 7,
	}
	#endregion
}

namespace JalriNor.Logic.Actions
{
	/// <summary>
	/// Represents the route offset type.
	/// </summary>
	public enum ZRouteOffsetType
	{
		/// <summary>
		/// Relative offsets add to the start position; Absolute uses the points as given.
		/// </summary>
		Relative,
		Absolute
	}
}

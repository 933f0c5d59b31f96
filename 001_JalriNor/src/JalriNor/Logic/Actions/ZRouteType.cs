namespace JalriNor.Logic.Actions
{
	/// <summary>
	/// Represents the route type.
	/// </summary>
	public enum ZRouteType
	{
		Linear,
		/// <summary>
		/// Bezier treats the points as control points, while BrokenLine goes straight from point to
		/// point.
		/// </summary>
		Bezier,
		BrokenLine
	}
}

namespace FlyingText3D
{
	/// <summary>
	/// An enum.
	/// The available collider types for the labels.
	/// </summary>
	public enum ColliderType
	{
		/// <summary>
		/// None is 0, so an unset field means no collider.
		/// </summary>
		None = 0,
		Box = 1,
		ConvexMesh = 2,
		Mesh = 3,
	}
}

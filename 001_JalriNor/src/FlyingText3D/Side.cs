namespace FlyingText3D
{	
	/// <summary>
	/// An enum.
	/// Type to enumerate an sorting side direction.
	/// </summary>
	public enum Side
	{ 
		/// <summary>
		/// In is 0, the default value.
		/// </summary>
		In = 0, 
		Out = 1,
	}
}

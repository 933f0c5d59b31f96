namespace FlyingText3D
{	
	/// <summary>
	/// An enum.
	/// Type to enumerate an vertical parent anchor.
	/// </summary>
	public enum ZAnchor
	{		
		/// <summary>
		/// Front is 0, the default anchor.
		/// </summary>
		Front = 0,
		Middle = 1,
		Back = 2,
	}
}

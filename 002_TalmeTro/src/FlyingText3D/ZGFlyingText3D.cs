/*
 * Enumerations for 3D text: inline command kinds, depth anchor, justification, side and collider
 * kind.
 */
using UnityEngine;

namespace FlyingText3D
{
	public enum Command
	{
		None,
		Size,
		Color,
		Font,
		Zpos,
		Depth,
		Space,
		Justify,
	}

	public enum ZAnchor
	{
		Front = 0,
		Middle = 1,
		Back = 2
	}

	public enum Justify 
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public enum Side
	{
		In = 0,
		Out = 1,
	}

	public enum ColliderType
	{
		None = 0,
		Box = 1,
		ConvexMesh = 2,
		Mesh = 3,

	}
}

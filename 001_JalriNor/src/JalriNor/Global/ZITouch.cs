using System.Collections.Generic;
using UnityEngine;

namespace JalriNor.Global
{
	/// <summary>
	/// Represents a touch.
	/// </summary>
	public interface ZITouch
	{
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		ZTouchState touchState { get; }

		/// <summary>
		/// Gets the start position.
		/// </summary>
		/// <value>The start position.</value>
		Vector2 startPosition { get; }

		/// <summary>
		/// Gets the current position.
		/// </summary>
		/// <value>The cur position.</value>
		Vector2 curPosition { get; }

		/// <summary>
		/// Gets the prew position.
		/// </summary>
		/// <value>The prew position.</value>
		Vector2 prevPosition { get; }

		/// <summary>
		/// Gets the Δ position.
		/// </summary>
		/// <value>The Δ position.</value>
		Vector2 dPosition { get; }

		/// <summary>
		/// Gets the velocity.
		/// </summary>
		/// <value>The velocity.</value>
		float velocity { get; }

		/// <summary>
		/// Gets the raw velocity.
		/// </summary>
		/// <value>The velocity raw.</value>
		float velocityRaw { get; }

		/// <summary>
		/// Gets the direction.
		/// </summary>
		/// <value>The direction.</value>
		Vector2 direction { get; }

		/// <summary>
		/// Gets the raw direction.
		/// </summary>
		/// <value>The direction raw.</value>
		Vector2 directionRaw { get; }

		/// <summary>
		/// Gets the index of the touch.
		/// </summary>
		/// <value>The index of the touch.</value>
		int touchIndex { get; }
		
		/// <summary>
		/// Gets the path.
		/// </summary>
		/// <value>The path.</value>
		List<Vector2> path { get; }

		/// <summary>
		/// Gets the length of the path.
		/// </summary>
		/// <value>The length of the path.</value>
		float pathLength { get; }

		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>The duration.</value>
		float duration { get; }
	}
}

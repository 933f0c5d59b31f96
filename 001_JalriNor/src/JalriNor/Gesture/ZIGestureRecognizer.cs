using System.Collections.Generic;
using JalriNor.Skeleton;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Also attachable, so it is attached and detached as well as enabled and disabled.
	/// </summary>
	public interface ZIGestureRecognizer:ZIAttachable
	{
	    /// <summary>
	    /// Gets a value indicating whether this <see cref="JalriNor.GestureRecognizer"/> is enabled.
	    /// </summary>
	    /// <value><c>true</c> if is enabled; otherwise, <c>false</c>.</value>
	    bool isEnabled { get; }

	    /// <summary>
	    /// Enable this instance.
	    /// </summary>
	    void Enable();

	    /// <summary>
	    /// Disable this instance.
	    /// </summary>
	    void Disable();

		/// <summary>
		/// Force the end for the touches.
		/// </summary>
		/// <param name="touches">Touches.</param>
		void ForceEndForTouches(IEnumerable<ZITouch> touches);

		/// <summary>
		/// Adds the rival recognizer.
		/// </summary>
		/// <param name="recognizer">Recognizer.</param>
        void AddRivalRecognizer(ZIGestureRecognizer recognizer);

		/// <summary>
		/// Removes the rival recognizer.
		/// </summary>
		/// <param name="recognizer">Recognizer.</param>
        void RemoveRivalRecognizer(ZIGestureRecognizer recognizer);
	}
}

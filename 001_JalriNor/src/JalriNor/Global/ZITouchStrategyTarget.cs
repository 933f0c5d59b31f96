/*
 * What a ZITouchStrategy updates: the live touch list, the begin, track and end callbacks, and a
 * factory for new touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalriNor.Global
{
	/// <summary>
	/// Touch strategy target.
	/// </summary>
	public interface ZITouchStrategyTarget
	{
		List<ZTouch> touches { get; }

		Action<ZITouch> funcTouchBegin { get; }
		Action<ZITouch> funcTouchTrack { get; }
		Action<ZITouch> funcTouchEnd { get; }
		
		ZTouch CreateTouch(Vector2 position, int touchIndex, int fingerId);
	}
}

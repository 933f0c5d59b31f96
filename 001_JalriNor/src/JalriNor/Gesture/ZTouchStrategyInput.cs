using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Reads the device's touches (Input.GetTouch): a new finger begins a touch, a known one tracks it,
	/// and an ended, cancelled or vanished finger ends it.
	/// </summary>
	public class ZTouchStrategyInput : ZITouchStrategy
	{
		public void Update(ZITouchStrategyTarget target, float dTime)
		{
			var seen = new List<ZTouch>();
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				ZTouch touch = target.touches.Find(x => x.fingerId == t.fingerId);
				if (touch == null)
				{
					touch = target.CreateTouch(t.position, i, t.fingerId);
					target.touches.Add(touch);
					target.funcTouchBegin(touch);
				}
				else
				{
					touch.Track(t.position);
					target.funcTouchTrack(touch);
				}
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				{
					seen.Add(touch);
				}
			}
			foreach (ZTouch touch in target.touches.ToArray())
			{
				if (!seen.Contains(touch))
				{
					touch.End();
					target.touches.Remove(touch);
					target.funcTouchEnd(touch);
				}
			}
		}
	}
}

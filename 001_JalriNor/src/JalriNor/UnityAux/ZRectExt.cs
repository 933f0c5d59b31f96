/*
 * Exposes ZRect's static helpers as Rect extension methods by passing the rect straight through.
 */
using JalriNor.Model;
using UnityEngine;

namespace JalriNor.UnityAux {
	public static class ZRectExt {
		public static Vector2 CC( this Rect rect ) { return ZRect.CC( rect ); }
		public static Vector2 ClipPoint( this Rect rect, Vector2 point ) { return ZRect.ClipPoint( rect, point ); }
	}
}

/*
 * Extension helpers for components: object name path, local transform reset and renderer opacity.
 */
using UnityEngine;

namespace JalriNor.Unity3d {
	public static class UComponentExt {
		/// <summary>
		/// The name path of the component's object, joined with "/".
		/// </summary>
		public static string GetNamePath( this Component component ) {
			return component.gameObject.GetNamePath( "/" );
		}

		public static void LocalReset( this Transform transform ) {
			JalriNor.UnityAux.ZTransformExt.LocalReset( transform );
		}

		public static void SetOpacity( this Renderer renderer, float opacity ) {
			// Reading renderer.material gives this renderer its own material instance, so only its
			// alpha changes.
			Color color = renderer.material.color;
			color.a = opacity;
			renderer.material.color = color;
		}
	}
}

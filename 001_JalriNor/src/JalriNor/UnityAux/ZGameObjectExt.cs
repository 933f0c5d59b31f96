/*
 * Forwards each call to the matching UGameObjectExt or UComponentExt method, so callers that
 * import only JalriNor.UnityAux still get these helpers. The bodies call the static methods by
 * class name because, with both namespaces imported, the extension-call form would be ambiguous.
 */
using JalriNor.Unity3d;
using UnityEngine;

namespace JalriNor.UnityAux {
	// The same helpers as JalriNor.Unity3d's, for the callers that import this namespace.
	public static class ZGameObjectExt {
		public static void SetLayerRecursively( this GameObject go, int layer ) { UGameObjectExt.SetLayerRecursively( go, layer ); }
		public static string GetNamePath( this GameObject go, string separator ) { return UGameObjectExt.GetNamePath( go, separator ); }
		public static Camera FindCameraForLayer( this int layer ) { return UGameObjectExt.FindCameraForLayer( layer ); }
	}

	public static class ZComponentExt {
		public static string GetNamePath( this Component component ) { return UComponentExt.GetNamePath( component ); }
	}
}

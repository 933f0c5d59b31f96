using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JalriNor.Unity3d {
	public static class UGameObjectExt {
		/// <summary>
		/// The first script of the object that is a T (a class or an interface), or null.
		/// </summary>
		public static T TryGetScriptOfType<T>( this GameObject go ) where T : class {
			if ( go != null ) {
				foreach ( MonoBehaviour it in go.GetComponents<MonoBehaviour>() ) {
					T script = it as T;
					if ( script != null ) {
						return script;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// As TryGetScriptOfType; asserts that there is one.
		/// </summary>
		public static T GetScriptOfType<T>( this GameObject go ) where T : class {
			T script = go.TryGetScriptOfType<T>();
			ZDebug.Assert( script != null, "{0} has no script of type {1}", go.name, typeof( T ).Name );
			return script;
		}

		/// <summary>
		/// The first descendant with the name (depth first), or null.
		/// </summary>
		public static GameObject FindChildRecursively( this GameObject go, string name ) {
			Transform transform = go.transform;
			for ( int i = 0; i < transform.childCount; i++ ) {
				GameObject child = transform.GetChild( i ).gameObject;
				GameObject found = child.name == name ? child : child.FindChildRecursively( name );
				if ( found != null ) {
					return found;
				}
			}
			return null;
		}

		public static T FindChildRecursively<T>( this GameObject go, string name ) where T : Component {
			GameObject child = go.FindChildRecursively( name );
			return child != null ? child.GetComponent<T>() : null;
		}

		/// <summary>
		/// Sets the descendant with the name, and its own descendants, active or inactive; asserts that it exists.
		/// </summary>
		public static void SetChildActiveRecursively( this GameObject go, string name, bool value ) {
			GameObject child = go.FindChildRecursively( name );
			ZDebug.Assert( child != null, "{0} has no child {1}", go.name, name );
			child.SetActiveRecursively( value );
		}

		public static void SetLayerRecursively( this GameObject go, int layer ) {
			go.layer = layer;
			Transform transform = go.transform;
			for ( int i = 0; i < transform.childCount; i++ ) {
				transform.GetChild( i ).gameObject.SetLayerRecursively( layer );
			}
		}

		/// <summary>
		/// The component of the object or of its nearest parent that has one, or null.
		/// </summary>
		public static T GetComponentInParents<T>( this GameObject go ) where T : Component {
			for ( Transform it = go.transform; it != null; it = it.parent ) {
				T component = it.GetComponent<T>();
				if ( component != null ) {
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// The names from the root down to the object, joined with the separator.
		/// </summary>
		public static string GetNamePath( this GameObject go, string separator ) {
			List<string> names = new List<string>();
			for ( Transform it = go.transform; it != null; it = it.parent ) {
				names.Insert( 0, it.name );
			}
			return string.Join( separator, names );
		}

		public static IEnumerable<T> FindSceneObjectsComponents<T>() where T : Component {
			return Object.FindObjectsOfType( typeof( T ) ).Cast<T>();
		}

		/// <summary>
		/// The first camera that draws the layer, or null.
		/// </summary>
		public static Camera FindCameraForLayer( this int layer ) {
			foreach ( Camera it in Object.FindObjectsOfType( typeof( Camera ) ) ) {
				if ( ( it.cullingMask & ( 1 << layer ) ) != 0 ) {
					return it;
				}
			}
			return null;
		}
	}
}

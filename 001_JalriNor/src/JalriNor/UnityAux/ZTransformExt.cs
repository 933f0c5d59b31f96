/*
 * Shorthand setters for a Transform: the Local ones work in the parent's space, and the
 * SetPosition ones work in world space.
 */
using UnityEngine;

namespace JalriNor.UnityAux {
	public static class ZTransformExt {
		/// <summary>
		/// Zero local position, no local rotation, unit local scale.
		/// </summary>
		public static void LocalReset( this Transform transform ) {
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		public static void SetLocalPosition( this Transform transform, float x, float y, float z ) {
			transform.localPosition = new Vector3( x, y, z );
		}

		/// <summary>
		/// Adds to localPosition, so the offset is measured along the parent's axes, not the
		/// object's own rotated axes.
		/// </summary>
		public static void LocalTranslate( this Transform transform, Vector3 offset ) {
			transform.localPosition += offset;
		}

		public static void SetPositionX( this Transform transform, float x ) {
			// Transform.position returns a Vector3 copy, so one axis is changed by building a new
			// vector from the one read and assigning it back.
			Vector3 position = transform.position;
			transform.position = new Vector3( x, position.y, position.z );
		}

		public static void SetPositionY( this Transform transform, float y ) {
			Vector3 position = transform.position;
			transform.position = new Vector3( position.x, y, position.z );
		}

		public static void SetPositionZ( this Transform transform, float z ) {
			Vector3 position = transform.position;
			transform.position = new Vector3( position.x, position.y, z );
		}
	}
}

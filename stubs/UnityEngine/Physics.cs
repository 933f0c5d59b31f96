// Stand-in for Unity's physics (not Unity, no rigid-body dynamics): colliders as axis-aligned volumes whose overlaps
// give trigger and collision messages each fixed step; a rigidbody moves at its velocity; CharacterController.Move
// translates up to the first non-trigger collider in the way.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Behaviour {
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for ( Transform t = transform; t != null; t = t.parent ) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if ( r != null ) return r;
				}
				return null;
			}
		}
		// World-space axis-aligned box of the collider.
		internal virtual void GetBounds( out Vector3 min, out Vector3 max ) { Box( Vector3.zero, Vector3.zero, out min, out max ); }

		internal void Box( Vector3 center, Vector3 size, out Vector3 min, out Vector3 max ) {
			min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
			max = new Vector3( float.MinValue, float.MinValue, float.MinValue );
			for ( int i = 0; i < 8; i++ ) {
				Vector3 corner = new Vector3( center.x + size.x * ( ( i & 1 ) == 0 ? -0.5f : 0.5f ),
					center.y + size.y * ( ( i & 2 ) == 0 ? -0.5f : 0.5f ), center.z + size.z * ( ( i & 4 ) == 0 ? -0.5f : 0.5f ) );
				Vector3 w = transform.TransformPoint( corner );
				min = new Vector3( Math.Min( min.x, w.x ), Math.Min( min.y, w.y ), Math.Min( min.z, w.z ) );
				max = new Vector3( Math.Max( max.x, w.x ), Math.Max( max.y, w.y ), Math.Max( max.z, w.z ) );
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override void GetBounds( out Vector3 min, out Vector3 max ) { Box( center, size, out min, out max ); }
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override void GetBounds( out Vector3 min, out Vector3 max ) {
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max( Math.Abs( s.x ), Math.Max( Math.Abs( s.y ), Math.Abs( s.z ) ) );
			Vector3 c = transform.TransformPoint( center );
			min = new Vector3( c.x - r, c.y - r, c.z - r );
			max = new Vector3( c.x + r, c.y + r, c.z + r );
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override void GetBounds( out Vector3 min, out Vector3 max ) {
			float d = 2 * radius, h = Math.Max( height, d );
			Box( center, new Vector3( direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d ), out min, out max );
		}
	}

	public class CharacterController : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		// Moves axis by axis and stops where its box meets an enabled non-trigger collider in the way (not one it
		// already overlaps, nor an ignored pair); the flags tell where it was stopped. No slopes, steps or skin.
		public CollisionFlags Move( Vector3 motion ) {
			const float touch = 1e-4f;
			var flags = CollisionFlags.None;
			var others = new List<(Vector3 min, Vector3 max)>();
			foreach ( Collider c in (Collider[])EngineHost.FindObjects( typeof( Collider ), false ) ) {
				if ( c == this || c.isTrigger || !c.enabled || Physics.ignored.Contains( ( this, c ) ) ) continue;
				c.GetBounds( out Vector3 min, out Vector3 max );
				others.Add( ( min, max ) );
			}
			for ( int axis = 0; axis < 3; axis++ ) {
				float d = motion[axis];
				if ( d == 0 ) continue;
				GetBounds( out Vector3 min, out Vector3 max );
				foreach ( var o in others ) {
					bool across = true;
					for ( int k = 0; k < 3; k++ ) {
						if ( k != axis ) across &= min[k] < o.max[k] - touch && o.min[k] < max[k] - touch;
					}
					if ( !across ) continue;
					if ( d < 0 && o.max[axis] <= min[axis] + touch && o.max[axis] - min[axis] > d ) d = Math.Min( 0, o.max[axis] - min[axis] );
					else if ( d > 0 && o.min[axis] >= max[axis] - touch && o.min[axis] - max[axis] < d ) d = Math.Max( 0, o.min[axis] - max[axis] );
				}
				if ( d != motion[axis] ) flags |= axis == 1 ? ( motion[axis] < 0 ? CollisionFlags.Below : CollisionFlags.Above ) : CollisionFlags.Sides;
				Vector3 step = Vector3.zero;
				step[axis] = d;
				transform.position = transform.position + step;
			}
			return flags;
		}
		internal override void GetBounds( out Vector3 min, out Vector3 max ) {
			float d = 2 * radius;
			Box( center, new Vector3( d, Math.Max( height, d ), d ), out min, out max );
		}
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component {
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		/// <summary>
		/// Unity gives the attached rigidbody's GameObject and Transform when there is one, while
		/// this stub always uses the collider's own.
		/// </summary>
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3( 0f, -9.81f, 0f );
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), bool> _touching = new Dictionary<(Collider, Collider), bool>();

		public static void IgnoreCollision( Collider collider1, Collider collider2 ) { IgnoreCollision( collider1, collider2, true ); }
		public static void IgnoreCollision( Collider collider1, Collider collider2, bool ignore ) {
			if ( ignore ) { ignored.Add( ( collider1, collider2 ) ); ignored.Add( ( collider2, collider1 ) ); }
			else { ignored.Remove( ( collider1, collider2 ) ); ignored.Remove( ( collider2, collider1 ) ); }
		}

		// One fixed step: rigidbodies move at their velocity, then overlaps give OnTrigger*/OnCollisionEnter messages.
		internal static void Step( List<GameObject> live, float dt ) {
			var colliders = new List<Collider>();
			foreach ( GameObject g in live ) {
				if ( !g.activeInHierarchy ) continue;
				foreach ( Component c in g._components.ToArray() ) {
					// Gravity is never added to the velocity here, while Unity applies
					// Physics.gravity to each non-kinematic rigidbody that uses gravity.
					if ( c is Rigidbody r && !r._destroyed && !r.isKinematic && r.velocity != Vector3.zero )
						g.transform.position = g.transform.position + r.velocity * dt;
					else if ( c is Collider col && col.enabled && !col._destroyed ) colliders.Add( col );
				}
			}
			var boxes = new (Vector3 min, Vector3 max)[colliders.Count];
			for ( int i = 0; i < colliders.Count; i++ ) colliders[i].GetBounds( out boxes[i].min, out boxes[i].max );
			var now = new Dictionary<(Collider, Collider), bool>();
			for ( int i = 0; i < colliders.Count; i++ ) {
				for ( int j = i + 1; j < colliders.Count; j++ ) {
					Collider a = colliders[i], b = colliders[j];
					if ( a.gameObject == b.gameObject || ignored.Contains( ( a, b ) ) || !Overlap( boxes[i], boxes[j] ) ) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Only non-trigger pairs need a rigidbody here, so overlapping triggers
					// message each other even when neither side has one, whereas Unity sends
					// trigger messages only when at least one side has a Rigidbody.
					if ( !trigger && a.attachedRigidbody == null && b.attachedRigidbody == null ) continue;
					now[( a, b )] = trigger;
				}
			}
			foreach ( KeyValuePair<(Collider, Collider), bool> pair in now ) {
				var (a, b) = pair.Key;
				bool was = _touching.ContainsKey( pair.Key );
				if ( pair.Value ) Both( a, b, was ? "OnTriggerStay" : "OnTriggerEnter" );
				else if ( !was ) {
					EngineHost.Send( a.gameObject, "OnCollisionEnter", Hit( b, a ) );
					EngineHost.Send( b.gameObject, "OnCollisionEnter", Hit( a, b ) );
				}
			}
			foreach ( KeyValuePair<(Collider, Collider), bool> pair in _touching ) {
				var (a, b) = pair.Key;
				if ( pair.Value && !now.ContainsKey( pair.Key ) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy )
					Both( a, b, "OnTriggerExit" );
			}
			_touching = now;
		}

		static void Both( Collider a, Collider b, string message ) {
			EngineHost.Send( a.gameObject, message, b );
			EngineHost.Send( b.gameObject, message, a );
		}

		static Collision Hit( Collider other, Collider self ) {
			Vector3 v1 = other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero;
			Vector3 v2 = self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero;
			return new Collision { collider = other, relativeVelocity = v1 - v2 };
		}

		static bool Overlap( (Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b ) {
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
				&& a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		internal static void Reset() { ignored.Clear(); _touching.Clear(); }
	}
}

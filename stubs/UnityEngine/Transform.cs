// Stand-in for UnityEngine.Transform (not Unity): the parent/child tree with local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler( value ); } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint( _localPosition ); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint( value ); }
		}
		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse( _parent.rotation ) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler( value ); } }
		public Vector3 lossyScale {
			// Plain product of the scales up the tree; rotated parents are ignored, which Unity's
			// lossyScale allows for.
			get { return _parent == null ? _localScale : Mul( _parent.lossyScale, _localScale ); }
		}

		public Transform parent {
			get { return _parent; }
			set { SetParent( value, true ); }
		}
		public void SetParent( Transform value, bool worldPositionStays ) {
			if ( value == _parent ) return;
			for ( Transform t = value; t != null; t = t._parent ) if ( t == this ) return;
			var before = EngineHost.ActiveStates( gameObject );
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			_parent?._children.Remove( this );
			_parent = value;
			_parent?._children.Add( this );
			if ( worldPositionStays ) {
				position = pos;
				rotation = rot;
				_localScale = _parent == null ? scale : Div( scale, _parent.lossyScale );
			}
			EngineHost.ApplyActiveChanges( before );
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild( int index ) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		public Transform Find( string name ) {
			Transform t = this;
			foreach ( string part in name.Split( '/' ) ) {
				if ( part.Length == 0 ) continue;
				Transform next = null;
				foreach ( Transform c in t._children ) if ( !c._destroyed && c.name == part ) { next = c; break; }
				if ( next == null ) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild( string name ) { return Find( name ); }

		public void DetachChildren() {
			foreach ( Transform c in _children.ToArray() ) c.parent = null;
		}

		public Vector3 TransformPoint( Vector3 p ) {
			Vector3 local = _localPosition + _localRotation * Mul( _localScale, p );
			return _parent == null ? local : _parent.TransformPoint( local );
		}
		public Vector3 InverseTransformPoint( Vector3 p ) {
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint( p );
			return Div( Quaternion.Inverse( _localRotation ) * ( inParent - _localPosition ), _localScale );
		}
		public Vector3 TransformDirection( Vector3 d ) { return rotation * d; }

		// Rotates by angle degrees around an axis in local space.
		public void Rotate( Vector3 axis, float angle ) { _localRotation = _localRotation * Quaternion.AngleAxis( angle, axis ); }
		// Rotates by angle radians around an axis in local space (old API).
		public void RotateAroundLocal( Vector3 axis, float angle ) { _localRotation = _localRotation * Quaternion.AngleAxis( angle * Mathf.Rad2Deg, axis ); }

		internal void Collect( List<GameObject> list ) {
			list.Add( gameObject );
			foreach ( Transform c in _children ) c.Collect( list );
		}

		static Vector3 Mul( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		static Vector3 Div( Vector3 a, Vector3 b ) {
			return new Vector3( b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z );
		}
	}
}

// Stand-in for UnityEngine.Object (not Unity): names, destroyed-equals-null, Instantiate (clone of an object tree and
// its components' serialized fields), deferred Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool _destroyed;
		internal bool _persistent;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode( this ); }
		public override bool Equals( object other ) {
			return other == null ? IsNull( this ) : other is Object o && this == o;
		}

		static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o._destroyed; }
		public static bool operator ==( Object a, Object b ) {
			bool an = IsNull( a ), bn = IsNull( b );
			return an || bn ? an && bn : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !IsNull( o ); }

		public static void Destroy( Object obj ) { Destroy( obj, 0f ); }
		public static void Destroy( Object obj, float t ) {
			if ( IsNull( obj ) ) return;
			if ( t > 0 ) EngineHost.timedDestroys.Add( new KeyValuePair<float, Object>( Time.time + t, obj ) );
			else EngineHost.pendingDestroys.Add( obj );
		}
		public static void DestroyImmediate( Object obj ) { DestroyImmediate( obj, false ); }
		/// <summary>
		/// allowDestroyingAssets is ignored here and every object is passed on to
		/// EngineHost.DestroyNow, while Unity refuses to destroy assets unless the flag is true.
		/// </summary>
		public static void DestroyImmediate( Object obj, bool allowDestroyingAssets ) { EngineHost.DestroyNow( obj ); }

		public static void DontDestroyOnLoad( Object target ) {
			if ( IsNull( target ) ) return;
			GameObject go = target as GameObject ?? ( target as Component )?.gameObject;
			if ( go != null ) go.transform.root.gameObject._persistent = true;
			else target._persistent = true;
		}

		public static Object[] FindObjectsOfType( Type type ) { return EngineHost.FindObjects( type, false ); }
		public static Object FindObjectOfType( Type type ) {
			Object[] all = FindObjectsOfType( type );
			return all.Length > 0 ? all[0] : null;
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) {
			// Instantiate(original) already registers the clone and calls EngineHost.WakeTree
			// before the position and rotation below are applied, whereas Unity places the clone
			// before its Awake runs.
			Object clone = Instantiate( original );
			Transform t = clone is GameObject g ? g.transform : ( clone as Component )?.transform;
			if ( t != null ) { t.position = position; t.rotation = rotation; }
			return clone;
		}

		public static Object Instantiate( Object original ) {
			if ( IsNull( original ) ) throw new ArgumentException( "The thing you want to instantiate is null." );
			GameObject go = original as GameObject ?? ( original as Component )?.gameObject;
			if ( go == null ) {
				// This is a shallow member-by-member copy, so reference fields stay shared with
				// the original, while Unity copies such objects by serialization.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				copy._persistent = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree( go, null, map );
			root.name = go.name + "(Clone)";
			foreach ( KeyValuePair<Object, Object> pair in map ) {
				if ( pair.Key is Component c && !( c is Transform ) ) CopyFields( c, (Component)pair.Value, map );
			}
			var list = new List<GameObject>();
			root.transform.Collect( list );
			foreach ( GameObject g in list ) EngineHost.Register( g );
			EngineHost.WakeTree( root );
			return map[original];
		}

		static GameObject CloneTree( GameObject src, Transform parent, Dictionary<Object, Object> map ) {
			GameObject dst = new GameObject( src.name, false );
			dst._activeSelf = src._activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			Transform st = src.transform, dt = dst.transform;
			dt._localPosition = st._localPosition;
			dt._localRotation = st._localRotation;
			dt._localScale = st._localScale;
			if ( parent != null ) { dt._parent = parent; parent._children.Add( dt ); }
			map[src] = dst;
			map[st] = dt;
			foreach ( Component c in src._components ) {
				if ( c is Transform || c._destroyed ) continue;
				Component cc = (Component)Activator.CreateInstance( c.GetType(), true );
				cc._gameObject = dst;
				if ( c is Behaviour b ) ( (Behaviour)cc )._enabled = b._enabled;
				dst._components.Add( cc );
				map[c] = cc;
			}
			foreach ( Transform child in st._children ) CloneTree( child.gameObject, dt, map );
			return dst;
		}

		// Copies what Unity would serialize: public or [SerializeField] fields of the project's classes; every field of
		// the stand-ins' own classes. References into the cloned tree point at the clones.
		static void CopyFields( object src, object dst, Dictionary<Object, Object> map ) {
			bool stub = src.GetType().Assembly == typeof( Object ).Assembly;
			for ( Type t = src.GetType(); t != null && t != typeof( MonoBehaviour ) && t != typeof( Behaviour ) && t != typeof( Component ) && t != typeof( object ); t = t.BaseType ) {
				bool stubType = t.Assembly == typeof( Object ).Assembly;
				foreach ( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if ( f.IsDefined( typeof( NonSerializedAttribute ), false ) || ( !stubType && ( f.IsInitOnly || !( f.IsPublic || HasAttribute( f, "SerializeField" ) ) ) ) ) continue;
					if ( TryCopy( f.GetValue( src ), f.FieldType, map, stub, out object v ) ) f.SetValue( dst, v );
				}
			}
		}

		static bool HasAttribute( MemberInfo m, string name ) {
			foreach ( object a in m.GetCustomAttributes( true ) ) if ( a.GetType().Name == name ) return true;
			return false;
		}

		static bool TryCopy( object value, Type type, Dictionary<Object, Object> map, bool all, out object result ) {
			result = value;
			if ( value == null || type.IsPrimitive || type.IsEnum || value is string ) return true;
			if ( value is Object o ) { result = map.TryGetValue( o, out Object m ) ? m : o; return true; }
			if ( value is Array arr ) {
				Type et = type.IsArray ? type.GetElementType() : arr.GetType().GetElementType();
				Array copy = Array.CreateInstance( arr.GetType().GetElementType(), arr.Length );
				for ( int i = 0; i < arr.Length; i++ ) {
					if ( !TryCopy( arr.GetValue( i ), et, map, all, out object e ) ) return all;
					copy.SetValue( e, i );
				}
				result = copy;
				return true;
			}
			Type vt = value.GetType();
			if ( vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof( List<> ) ) {
				Type et = vt.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance( vt );
				foreach ( object item in (IList)value ) {
					if ( !TryCopy( item, et, map, all, out object e ) ) return all;
					copy.Add( e );
				}
				result = copy;
				return true;
			}
			if ( vt.IsValueType ) return true;
			if ( vt.IsDefined( typeof( SerializableAttribute ), false ) && !( value is Delegate ) && vt.GetConstructor( Type.EmptyTypes ) != null ) {
				object copy = Activator.CreateInstance( vt );
				foreach ( FieldInfo f in vt.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) ) {
					if ( f.IsDefined( typeof( NonSerializedAttribute ), false ) || f.IsInitOnly || !( f.IsPublic || HasAttribute( f, "SerializeField" ) ) ) continue;
					if ( TryCopy( f.GetValue( value ), f.FieldType, map, false, out object v ) ) f.SetValue( copy, v );
				}
				result = copy;
				return true;
			}
			return all;
		}
	}
}

// Stand-in for UnityEngine.GameObject (not Unity): components, active state, Find, messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		readonly Transform _transform;
		/// <summary>
		/// A plain field that keeps any number, where the engine's layer setter logs an error for
		/// values outside 0 to 31.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this( "New Game Object" ) { }
		public GameObject( string name ) : this( name, true ) { }
		public GameObject( string name, params Type[] components ) : this( name, true ) {
			foreach ( Type t in components ) AddComponent( t );
		}
		internal GameObject( string name, bool register ) {
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add( _transform );
			if ( register ) EngineHost.Register( this );
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get { return _activeSelf && !_destroyed && ( _transform._parent == null || _transform._parent.gameObject.activeInHierarchy ); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive( value ); } }

		public void SetActive( bool value ) {
			if ( _activeSelf == value ) return;
			var before = EngineHost.ActiveStates( this );
			_activeSelf = value;
			EngineHost.ApplyActiveChanges( before );
		}

		public void SetActiveRecursively( bool state ) {
			var before = EngineHost.ActiveStates( this );
			var list = new List<GameObject>();
			_transform.Collect( list );
			foreach ( GameObject g in list ) g._activeSelf = state;
			EngineHost.ApplyActiveChanges( before );
		}

		public T AddComponent<T>() { return (T)(object)AddComponent( typeof( T ) ); }
		public Component AddComponent( Type type ) {
			foreach ( object a in type.GetCustomAttributes( true ) ) {
				if ( a.GetType().Name != "RequireComponent" ) continue;
				foreach ( System.Reflection.FieldInfo f in a.GetType().GetFields() ) {
					if ( f.GetValue( a ) is Type req && GetComponent( req ) == null && !req.IsAbstract ) AddComponent( req );
				}
				foreach ( System.Reflection.PropertyInfo p in a.GetType().GetProperties() ) {
					if ( p.PropertyType == typeof( Type ) && p.GetValue( a ) is Type req && GetComponent( req ) == null && !req.IsAbstract ) AddComponent( req );
				}
			}
			Component c = (Component)Activator.CreateInstance( type, true );
			c._gameObject = this;
			_components.Add( c );
			if ( activeInHierarchy && c is Behaviour b ) EngineHost.Wake( b );
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent( typeof( T ) ); }
		public Component GetComponent( Type type ) {
			foreach ( Component c in _components ) if ( !c._destroyed && type.IsInstanceOfType( c ) ) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach ( Component c in _components ) if ( !c._destroyed && c is T t ) list.Add( t );
			return list.ToArray();
		}
		public Component[] GetComponents( Type type ) {
			return _components.FindAll( c => !c._destroyed && type.IsInstanceOfType( c ) ).ToArray();
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren( typeof( T ) ); }
		public Component GetComponentInChildren( Type type ) {
			foreach ( Component c in GetComponentsInChildren( type, false ) ) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) {
			var list = new List<T>();
			foreach ( Component c in GetComponentsInChildren( typeof( T ), includeInactive ) ) list.Add( (T)(object)c );
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren( Type type ) { return GetComponentsInChildren( type, false ); }
		public Component[] GetComponentsInChildren( Type type, bool includeInactive ) {
			var gos = new List<GameObject>();
			_transform.Collect( gos );
			var list = new List<Component>();
			foreach ( GameObject g in gos ) {
				if ( includeInactive || g.activeInHierarchy ) list.AddRange( g.GetComponents( type ) );
			}
			return list.ToArray();
		}

		public void SendMessage( string methodName ) { SendMessage( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, object value ) { SendMessage( methodName, value, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { SendMessage( methodName, null, options ); }
		public void SendMessage( string methodName, object value, SendMessageOptions options ) {
			if ( !EngineHost.Send( this, methodName, value ) && options == SendMessageOptions.RequireReceiver )
				Console.WriteLine( "SendMessage " + methodName + " has no receiver!" );
		}
		public void BroadcastMessage( string methodName ) { BroadcastMessage( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, object parameter ) { BroadcastMessage( methodName, parameter, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, SendMessageOptions options ) { BroadcastMessage( methodName, null, options ); }
		public void BroadcastMessage( string methodName, object parameter, SendMessageOptions options ) {
			var list = new List<GameObject>();
			_transform.Collect( list );
			bool received = false;
			foreach ( GameObject g in list ) if ( g.activeInHierarchy ) received |= EngineHost.Send( g, methodName, parameter );
			if ( !received && options == SendMessageOptions.RequireReceiver )
				Console.WriteLine( "BroadcastMessage " + methodName + " has no receiver!" );
		}

		public static GameObject Find( string name ) {
			if ( string.IsNullOrEmpty( name ) ) return null;
			// The leading slash is dropped, so "/Hand" matches an object named Hand at any depth,
			// while the engine looks only among root objects for it.
			string path = name.TrimStart( '/' );
			int slash = path.IndexOf( '/' );
			foreach ( GameObject g in EngineHost.LiveObjects() ) {
				if ( !g.activeInHierarchy ) continue;
				if ( slash < 0 ) { if ( g.name == path ) return g; continue; }
				if ( g._transform._parent != null || g.name != path.Substring( 0, slash ) ) continue;
				Transform t = g._transform.Find( path.Substring( slash + 1 ) );
				if ( t != null && t.gameObject.activeInHierarchy ) return t.gameObject;
			}
			return null;
		}

		public static Object[] FindSceneObjectsOfType( Type type ) { return FindObjectsOfType( type ); }

		public static GameObject CreatePrimitive( PrimitiveType type ) {
			GameObject go = new GameObject( type.ToString() );
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Every primitive gets a BoxCollider and no mesh is assigned here, while the engine
			// gives a sphere a SphereCollider, a capsule or cylinder a CapsuleCollider, a plane or
			// quad a MeshCollider, and sets the shape's mesh.
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}

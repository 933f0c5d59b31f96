// Stand-in for UnityEngine.Component (not Unity): the part of a GameObject; forwards to its GameObject.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject?.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public override string name {
			get { return _gameObject != null ? _gameObject.name : base.name; }
			set { if ( _gameObject != null ) _gameObject.name = value; else base.name = value; }
		}
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent( Type type ) { return _gameObject.GetComponent( type ); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public Component[] GetComponents( Type type ) { return _gameObject.GetComponents( type ); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren( Type type ) { return _gameObject.GetComponentInChildren( type ); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) { return _gameObject.GetComponentsInChildren<T>( includeInactive ); }
		public Component[] GetComponentsInChildren( Type type ) { return _gameObject.GetComponentsInChildren( type, false ); }
		public Component[] GetComponentsInChildren( Type type, bool includeInactive ) { return _gameObject.GetComponentsInChildren( type, includeInactive ); }

		public void SendMessage( string methodName ) { _gameObject.SendMessage( methodName ); }
		public void SendMessage( string methodName, object value ) { _gameObject.SendMessage( methodName, value ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { _gameObject.SendMessage( methodName, options ); }
		public void SendMessage( string methodName, object value, SendMessageOptions options ) { _gameObject.SendMessage( methodName, value, options ); }
		public void BroadcastMessage( string methodName ) { _gameObject.BroadcastMessage( methodName ); }
		public void BroadcastMessage( string methodName, object parameter ) { _gameObject.BroadcastMessage( methodName, parameter ); }
		public void BroadcastMessage( string methodName, SendMessageOptions options ) { _gameObject.BroadcastMessage( methodName, options ); }
		public void BroadcastMessage( string methodName, object parameter, SendMessageOptions options ) { _gameObject.BroadcastMessage( methodName, parameter, options ); }
	}

	// A component that can be enabled; enabling and disabling call OnEnable/OnDisable on an active object.
	public class Behaviour : Component {
		internal bool _enabled = true;
		internal bool _awoken;

		public bool enabled {
			get { return _enabled; }
			set {
				if ( _enabled == value ) return;
				_enabled = value;
				if ( _awoken && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy )
					EngineHost.Call( this, value ? "OnEnable" : "OnDisable" );
			}
		}
	}
}

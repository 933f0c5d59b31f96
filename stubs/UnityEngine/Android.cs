// Stand-in for the Unity engine's Android bridge (not Unity): there is no Java side here, so calls answer defaults;
// Get/GetStatic<AndroidJavaObject> answer a new plain object named by the class and field it came from. Each call
// is kept in hostCalls (class, method, arguments), in order, for the host to read until EngineHost.Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public static readonly List<(string className, string methodName, object[] args)> hostCalls = new List<(string, string, object[])>();

		readonly string _className;

		public AndroidJavaObject( string className, params object[] args ) { _className = className; }
		public void Call( string methodName, params object[] args ) { Keep( methodName, args ); }
		public T Call<T>( string methodName, params object[] args ) { Keep( methodName, args ); return default; }
		public void CallStatic( string methodName, params object[] args ) { Keep( methodName, args ); }
		public T CallStatic<T>( string methodName, params object[] args ) { Keep( methodName, args ); return default; }
		public T Get<T>( string fieldName ) => Field<T>( fieldName );
		public T GetStatic<T>( string fieldName ) => Field<T>( fieldName );
		public void Dispose() { }

		void Keep( string methodName, object[] args ) { hostCalls.Add( ( _className, methodName, args ) ); }

		T Field<T>( string fieldName ) => typeof( T ) == typeof( AndroidJavaObject ) ? (T)(object)new AndroidJavaObject( _className + "." + fieldName ) : default;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass( string className ) : base( className ) { }
	}
}

// Stand-in for the Unity engine's Android bridge (not Unity): there is no Java side here, so calls do nothing and
// answer defaults; GetStatic<AndroidJavaObject> answers a new plain object.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject() { }
		public AndroidJavaObject( string className, params object[] args ) { }
		public void Call( string methodName, params object[] args ) { }
		public T Call<T>( string methodName, params object[] args ) => Default<T>();
		public void CallStatic( string methodName, params object[] args ) { }
		public T CallStatic<T>( string methodName, params object[] args ) => Default<T>();
		public T Get<T>( string fieldName ) => Default<T>();
		public T GetStatic<T>( string fieldName ) => Default<T>();
		public void Dispose() { }

		static T Default<T>() => typeof( T ) == typeof( AndroidJavaObject ) ? (T)(object)new AndroidJavaObject() : default;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass( string className ) { }
	}
}

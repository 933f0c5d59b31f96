// Stand-in for UnityEngine.MonoBehaviour (not Unity): coroutines and timed calls by method name; the engine's messages
// (Awake, Start, Update, ...) are found by reflection and called by EngineHost.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool _started;

		public Coroutine StartCoroutine( IEnumerator routine ) { return EngineHost.StartCoroutine( this, routine, null ); }
		public Coroutine StartCoroutine( string methodName ) { return StartCoroutine( methodName, null ); }
		public Coroutine StartCoroutine( string methodName, object value ) {
			MethodInfo m = EngineHost.FindMethod( GetType(), methodName, value );
			if ( m == null ) {
				// Unity reports this through its error log, but this stub only prints it to the
				// console.
				Console.WriteLine( "Coroutine '" + methodName + "' couldn't be started!" );
				return new Coroutine( this, null, methodName ) { done = true };
			}
			var routine = (IEnumerator)m.Invoke( this, m.GetParameters().Length == 0 ? null : new[] { value } );
			return EngineHost.StartCoroutine( this, routine, methodName );
		}

		public void StopCoroutine( string methodName ) { EngineHost.StopCoroutines( this, c => c.methodName == methodName ); }
		public void StopCoroutine( IEnumerator routine ) { EngineHost.StopCoroutines( this, c => c.root == routine ); }
		public void StopCoroutine( Coroutine routine ) { EngineHost.StopCoroutines( this, c => c == routine ); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines( this, c => true ); }

		public void Invoke( string methodName, float time ) { EngineHost.AddInvoke( this, methodName, time, -1 ); }
		public void InvokeRepeating( string methodName, float time, float repeatRate ) {
			EngineHost.AddInvoke( this, methodName, time, repeatRate );
		}
		public void CancelInvoke() { EngineHost.invokes.RemoveAll( i => i.owner == (object)this ); }
		public void CancelInvoke( string methodName ) {
			EngineHost.invokes.RemoveAll( i => i.owner == (object)this && i.method == methodName );
		}
	}
}

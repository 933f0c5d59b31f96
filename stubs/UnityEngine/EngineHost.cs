// Stand-in for the Unity engine's player loop (not Unity): the host API that start/ and the tests use to create the
// first objects and to step or run frames, and the engine's bookkeeping behind the object model (live objects,
// messages by reflection, coroutines, timed calls, deferred destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		public static bool quitRequested;
		public static int frameCount;
		// Game time that one Step() advances (before Time.timeScale).
		public static float stepSeconds = 1f / 30f;

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<(AsyncOperation op, string level, bool additive)> _loads = new List<(AsyncOperation, string, bool)>();
		static readonly HashSet<Object> _dying = new HashSet<Object>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> _methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static float _fixedTime;
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
		internal static readonly List<TimedCall> invokes = new List<TimedCall>();

		internal sealed class TimedCall {
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		// One frame: time, Start, FixedUpdate and triggers, Update, timed calls, coroutines, LateUpdate, OnGUI, then
		// the frame's destroys and level loads.
		public static void Step() {
			frameCount++;
			Time._frameCount = frameCount;
			Time._unscaledDeltaTime = stepSeconds;
			Time._realtime += stepSeconds;
			float dt = stepSeconds * Time.timeScale;
			List<GameObject> live = LiveObjects();
			StartNew( live );
			float frameTime = Time._time + dt;
			for ( int n = 0; _fixedTime + Time.fixedDeltaTime <= frameTime; n++ ) {
				if ( n == 5 ) { _fixedTime = frameTime; break; }
				_fixedTime += Time.fixedDeltaTime;
				Time._time = _fixedTime;
				Time._deltaTime = Time.fixedDeltaTime;
				Each( live, "FixedUpdate" );
				try { Physics.Step( live, Time.fixedDeltaTime ); } catch ( Exception e ) { LogException( e ); }
			}
			Time._time = frameTime;
			Time._deltaTime = dt;
			Each( live, "Update" );
			RunInvokes();
			RunCoroutines();
			Each( live, "LateUpdate" );
			Each( live, "OnGUI" );
			EndOfFrame();
			Input.EndFrame();
		}

		// Runs frames paced in real time until the program quits or the seconds have passed; 0 or less: until it quits.
		public static void Run( double seconds ) {
			Stopwatch watch = Stopwatch.StartNew();
			long frames = 0;
			while ( !quitRequested && ( seconds <= 0 || watch.Elapsed.TotalSeconds < seconds ) ) {
				Step();
				frames++;
				double ahead = frames * stepSeconds - watch.Elapsed.TotalSeconds;
				System.Threading.Thread.Sleep( ahead > 0 ? (int)( ahead * 1000 ) : 0 );
			}
		}

		// Destroys every object and resets the clock and the engine's state, the platform and the Android calls (for tests).
		public static void Reset() {
			foreach ( GameObject g in LiveObjects() ) if ( g.transform.parent == null ) DestroyNow( g );
			_objects.Clear();
			_coroutines.Clear();
			_loads.Clear();
			_dying.Clear();
			pendingDestroys.Clear();
			timedDestroys.Clear();
			invokes.Clear();
			Physics.Reset();
			Resources.Reset();
			Time.Reset();
			_fixedTime = 0;
			frameCount = 0;
			quitRequested = false;
			Application._loadedLevelName = "";
			Application._platform = RuntimePlatform.LinuxPlayer;
			AndroidJavaObject.hostCalls.Clear();
		}

		public static void SetPersistentDataPath( string path ) { Application.persistentDataPath = path; }

		// The platform that Application.platform answers until the next Reset.
		public static void SetPlatform( RuntimePlatform platform ) { Application._platform = platform; }

		// An asset that the host (a test) builds in place of one of the engine's, such as a prefab: Resources.Load
		// answers it by path until the next Reset.
		public static void AddAsset( string path, Object asset ) { Resources._hostAssets[path] = asset; }

		// Loads a level at once: the non-persistent objects go, the (empty) scene of that name comes.
		public static void LoadLevel( string levelName ) {
			foreach ( GameObject g in LiveObjects() ) if ( g.transform.parent == null && !g._persistent ) DestroyNow( g );
			Application._loadedLevelName = levelName;
		}


		internal static AsyncOperation QueueLevelLoad( string levelName, bool additive ) {
			var op = new AsyncOperation();
			_loads.Add( ( op, levelName, additive ) );
			return op;
		}

		internal static void Register( GameObject g ) { _objects.Add( g ); }

		internal static List<GameObject> LiveObjects() {
			_objects.RemoveAll( g => g._destroyed );
			return new List<GameObject>( _objects );
		}

		internal static Object[] FindObjects( Type type, bool includeInactive ) {
			var list = new List<Object>();
			foreach ( GameObject g in LiveObjects() ) {
				if ( !includeInactive && !g.activeInHierarchy ) continue;
				if ( type.IsInstanceOfType( g ) ) list.Add( g );
				foreach ( Component c in g._components ) if ( !c._destroyed && type.IsInstanceOfType( c ) ) list.Add( c );
			}
			return TypedArray( list, type );
		}

		internal static Object[] TypedArray( List<Object> list, Type type ) {
			if ( !typeof( Object ).IsAssignableFrom( type ) ) return list.ToArray();
			var array = (Object[])Array.CreateInstance( type, list.Count );
			list.CopyTo( array );
			return array;
		}

		#region lifecycle
		static void StartNew( List<GameObject> live ) {
			foreach ( MonoBehaviour b in Behaviours( live ) ) {
				if ( b._started || !b._awoken || !b.enabled || b._destroyed || !b.gameObject.activeInHierarchy ) continue;
				b._started = true;
				Call( b, "Start" );
			}
		}

		static void Each( List<GameObject> live, string message ) {
			foreach ( MonoBehaviour b in Behaviours( live ) ) {
				if ( b._started && b.enabled && !b._destroyed && b.gameObject.activeInHierarchy ) Call( b, message );
			}
		}

		static List<MonoBehaviour> Behaviours( List<GameObject> live ) {
			var list = new List<MonoBehaviour>();
			foreach ( GameObject g in live ) foreach ( Component c in g._components ) if ( c is MonoBehaviour b ) list.Add( b );
			return list;
		}

		internal static void Wake( Behaviour b ) {
			b._awoken = true;
			Call( b, "Awake" );
			if ( b.enabled && !b._destroyed && b.gameObject.activeInHierarchy ) Call( b, "OnEnable" );
		}

		// Awake for the behaviours of a new tree's active objects.
		internal static void WakeTree( GameObject root ) {
			var list = new List<GameObject>();
			root.transform.Collect( list );
			foreach ( GameObject g in list ) {
				foreach ( Component c in g._components.ToArray() ) {
					if ( c is Behaviour b && !b._awoken && !b._destroyed && g.activeInHierarchy ) Wake( b );
				}
			}
		}

		internal static List<(GameObject, bool)> ActiveStates( GameObject root ) {
			var list = new List<GameObject>();
			root.transform.Collect( list );
			return list.ConvertAll( g => ( g, g.activeInHierarchy ) );
		}

		// OnEnable/Awake for objects that became active, OnDisable and the end of coroutines for those that became inactive.
		internal static void ApplyActiveChanges( List<(GameObject, bool)> before ) {
			foreach ( var (g, was) in before ) {
				bool now = g.activeInHierarchy;
				if ( now == was || g._destroyed ) continue;
				foreach ( Component c in g._components.ToArray() ) {
					if ( !( c is Behaviour b ) || b._destroyed ) continue;
					if ( now && !b._awoken ) Wake( b );
					else if ( b._awoken && b.enabled ) Call( b, now ? "OnEnable" : "OnDisable" );
					if ( !now && b is MonoBehaviour m ) StopCoroutines( m, x => true );
				}
			}
		}
		#endregion

		#region messages
		// Calls a method of the behaviour by name (any access, inherited too), with an argument or none; a method
		// that returns an IEnumerator runs as a coroutine. False when the behaviour has no such method.
		internal static bool Call( Behaviour b, string name, object arg = null, bool withArg = false ) {
			MethodInfo m = FindMethod( b.GetType(), name, arg );
			if ( m == null ) return false;
			try {
				int n = m.GetParameters().Length;
				object result = m.Invoke( b, n == 0 ? null : new[] { withArg ? arg : null } );
				if ( result is IEnumerator routine && b is MonoBehaviour mb ) StartCoroutine( mb, routine, null );
			}
			catch ( Exception e ) { LogException( e ); }
			return true;
		}

		// Sends a message to every MonoBehaviour of an active object. True when one had the method.
		internal static bool Send( GameObject g, string name, object arg ) {
			if ( g == null || !g.activeInHierarchy ) return false;
			bool received = false;
			foreach ( Component c in g._components.ToArray() ) {
				if ( c is MonoBehaviour b && !b._destroyed ) received |= Call( b, name, arg, true );
			}
			return received;
		}

		internal static MethodInfo FindMethod( Type type, string name, object arg ) {
			var key = ( type, name, arg?.GetType() );
			if ( _methods.TryGetValue( key, out MethodInfo found ) ) return found;
			MethodInfo none = null, one = null;
			for ( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType ) {
				foreach ( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if ( m.Name != name || m.IsGenericMethodDefinition ) continue;
					ParameterInfo[] p = m.GetParameters();
					if ( p.Length == 0 && none == null ) none = m;
					else if ( p.Length == 1 && one == null && ( arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType( arg ) ) ) one = m;
				}
			}
			found = arg != null ? one ?? none : none ?? one;
			_methods[key] = found;
			return found;
		}

		internal static void LogException( Exception e ) {
			while ( e is TargetInvocationException && e.InnerException != null ) e = e.InnerException;
			Console.WriteLine( e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace );
		}
		#endregion

		#region coroutines and timed calls
		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine, string methodName ) {
			if ( routine == null ) throw new NullReferenceException( "routine is null" );
			var c = new Coroutine( owner, routine, methodName ) { lastFrame = frameCount };
			if ( owner._destroyed || !owner.gameObject.activeInHierarchy ) {
				Console.WriteLine( "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!" );
				c.done = true;
				return c;
			}
			_coroutines.Add( c );
			Advance( c );
			return c;
		}

		internal static void StopCoroutines( MonoBehaviour owner, Predicate<Coroutine> match ) {
			foreach ( Coroutine c in _coroutines ) if ( c.owner == (object)owner && !c.done && match( c ) ) Finish( c );
		}

		static void Finish( Coroutine c ) {
			c.done = true;
			c.stack.Clear();
		}

		// Runs the coroutine up to its next wait; a yielded IEnumerator runs nested.
		static void Advance( Coroutine c ) {
			while ( c.stack.Count > 0 ) {
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch ( Exception ex ) { LogException( ex ); Finish( c ); return; }
				if ( c.done ) return;
				if ( !more ) { c.stack.Pop(); continue; }
				object y = e.Current;
				if ( y is IEnumerator nested ) { c.stack.Push( nested ); continue; }
				c.waitFor = y;
				if ( y is WaitForSeconds w ) c.resumeAt = Time.time + w.seconds;
				return;
			}
			Finish( c );
			// As in the engine, a coroutine waiting for this one goes on at once, in the same frame.
			foreach ( Coroutine w in _coroutines.ToArray() ) if ( !w.done && w.waitFor == (object)c ) { w.lastFrame = frameCount; Advance( w ); }
		}

		static bool Ready( Coroutine c ) {
			switch ( c.waitFor ) {
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case Coroutine child: return child.done;
				case AsyncOperation op: return op.isDone;
				default: return c.lastFrame < frameCount;
			}
		}

		static void RunCoroutines() {
			foreach ( Coroutine c in _coroutines.ToArray() ) {
				if ( c.done ) continue;
				if ( c.owner._destroyed || !c.owner.gameObject.activeInHierarchy ) { Finish( c ); continue; }
				if ( !Ready( c ) ) continue;
				c.lastFrame = frameCount;
				Advance( c );
			}
			_coroutines.RemoveAll( c => c.done );
		}

		internal static void AddInvoke( MonoBehaviour owner, string method, float time, float repeat ) {
			invokes.Add( new TimedCall { owner = owner, method = method, at = Time.time + time, repeat = repeat } );
		}

		static void RunInvokes() {
			foreach ( TimedCall call in invokes.ToArray() ) {
				if ( call.owner._destroyed ) { invokes.Remove( call ); continue; }
				if ( Time.time < call.at || !invokes.Contains( call ) ) continue;
				if ( call.repeat > 0 ) call.at += call.repeat;
				else invokes.Remove( call );
				if ( call.owner.gameObject.activeInHierarchy && !Call( call.owner, call.method ) )
					Console.WriteLine( "Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called." );
			}
		}
		#endregion

		#region destroy and level loads
		static void EndOfFrame() {
			for ( int i = timedDestroys.Count - 1; i >= 0; i-- ) {
				if ( timedDestroys[i].Key > Time.time ) continue;
				pendingDestroys.Add( timedDestroys[i].Value );
				timedDestroys.RemoveAt( i );
			}
			while ( pendingDestroys.Count > 0 ) {
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach ( Object o in batch ) DestroyNow( o );
			}
			foreach ( var (op, level, additive) in _loads.ToArray() ) {
				if ( !additive ) LoadLevel( level );
				op._isDone = true;
			}
			_loads.Clear();
		}

		// Destroys at once: OnDisable and OnDestroy on the behaviours that were awake, then the object is null.
		internal static void DestroyNow( Object obj ) {
			if ( obj == null || !_dying.Add( obj ) ) return;
			try {
				if ( obj is GameObject g ) {
					var list = new List<GameObject>();
					g.transform.Collect( list );
					var active = list.ConvertAll( x => x.activeInHierarchy );
					for ( int i = 0; i < list.Count; i++ ) {
						foreach ( Component c in list[i]._components.ToArray() ) Ending( c, active[i] );
					}
					g.transform._parent?._children.Remove( g.transform );
					g.transform._parent = null;
					foreach ( GameObject x in list ) {
						foreach ( Component c in x._components ) c._destroyed = true;
						x._destroyed = true;
					}
				}
				else if ( obj is Transform ) Console.WriteLine( "Destroying the Transform component is not permitted; destroy the GameObject instead." );
				else if ( obj is Component c ) {
					if ( c._gameObject == null ) { c._destroyed = true; return; }
					Ending( c, c._gameObject.activeInHierarchy );
					c._gameObject._components.Remove( c );
					c._destroyed = true;
				}
				else obj._destroyed = true;
			}
			finally { _dying.Remove( obj ); }
		}

		static void Ending( Component c, bool active ) {
			if ( !( c is Behaviour b ) || b._destroyed || !b._awoken ) return;
			if ( active && b.enabled ) Call( b, "OnDisable" );
			if ( b is MonoBehaviour m ) {
				StopCoroutines( m, x => true );
				invokes.RemoveAll( i => i.owner == (object)m );
			}
			Call( b, "OnDestroy" );
		}
		#endregion
	}
}

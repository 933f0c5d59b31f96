// Stand-ins for Unity's coroutine types (not Unity): what a coroutine may yield. EngineHost runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	// A running coroutine: its stack of nested enumerators and what it waits for.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;

		internal Coroutine( MonoBehaviour owner, IEnumerator root, string methodName ) {
			this.owner = owner;
			this.root = root;
			this.methodName = methodName;
			if ( root != null ) stack.Push( root );
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	// A level load or other background job; done on a later frame.
	public class AsyncOperation : YieldInstruction {
		internal bool _isDone;
		public bool isDone { get { return _isDone; } }
		public float progress { get { return _isDone ? 1f : 0f; } }
	}

	// A download. This player has no network and decodes no images: every request ends at once with an error.
	public sealed class WWW : IDisposable {
		public readonly string url;
		public WWW( string url ) { this.url = url; }
		public bool isDone { get { return true; } }
		public string error { get { return "WWW is not available in this player: " + url; } }
		public Texture2D texture { get { return null; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public void Dispose() { }
	}
}

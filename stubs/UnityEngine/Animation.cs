// Stand-in for the Unity engine (not Unity): animation as data holders (nothing moves): Animation records what
// is played; a state counts as playing until Stop, or until its length (scaled by speed) has passed unless it
// loops. Animation events are kept on the clip and not fired.
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
		public string stringParameter;
		public SendMessageOptions messageOptions;
	}

	public class AnimationClip : Object {
		readonly List<AnimationEvent> _events = new List<AnimationEvent>();
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events => _events.ToArray();
		public void AddEvent( AnimationEvent e ) { _events.Add( e ); }
	}

	public class AnimationState {
		internal float _start;
		internal bool _playing;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length => clip != null ? clip.length : 0;
		public float speed { get; set; } = 1;
		public float weight { get; set; }
		public bool enabled { get => _playing; set => _playing = value; }
		public WrapMode wrapMode { get; set; }
		public float time { get => _playing ? ( Time.time - _start ) * speed : 0; set => _start = Time.time - ( speed != 0 ? value / speed : 0 ); }
		internal bool Running => _playing && ( wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever
			|| ( speed != 0 && Time.time - _start < length / Mathf.Abs( speed ) ) );
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] => name != null && _states.TryGetValue( name, out AnimationState s ) ? s : null;
		public AnimationClip GetClip( string name ) => this[name]?.clip;
		public bool isPlaying { get { foreach ( AnimationState s in _states.Values ) if ( s.Running ) return true; return false; } }
		public bool IsPlaying( string name ) => this[name]?.Running ?? false;

		public bool Play() => clip != null && Play( clip.name );
		public bool Play( string name ) => Play( name, PlayMode.StopSameLayer );
		/// <summary>
		/// The mode is ignored and every state is stopped, as Unity does only for PlayMode.StopAll;
		/// Unity's StopSameLayer leaves other layers playing.
		/// </summary>
		public bool Play( string name, PlayMode mode ) {
			AnimationState s = this[name];
			if ( s == null ) return false;
			foreach ( AnimationState o in _states.Values ) o._playing = false;
			s._start = Time.time; s._playing = true;
			return true;
		}
		public AnimationState PlayQueued( string name ) => PlayQueued( name, QueueMode.CompleteOthers );
		/// <summary>
		/// Plays at once, unlike Unity, which starts the queued state only after the others finish.
		/// </summary>
		public AnimationState PlayQueued( string name, QueueMode mode ) { Play( name ); return this[name]; }
		/// <summary>
		/// Switches at once with no blend, unlike Unity, which fades over fadeLength.
		/// </summary>
		public void CrossFade( string name ) { Play( name ); }
		public void CrossFade( string name, float fadeLength ) { Play( name ); }
		public AnimationState CrossFadeQueued( string name ) => PlayQueued( name );
		public AnimationState CrossFadeQueued( string name, float fadeLength ) => PlayQueued( name );
		public void Stop() { foreach ( AnimationState s in _states.Values ) s._playing = false; }
		public void Stop( string name ) { AnimationState s = this[name]; if ( s != null ) s._playing = false; }
	}
}

// Stand-in for the Unity engine (not Unity): audio as data holders (nothing is heard): AudioSource, AudioClip.
namespace UnityEngine {
	public class AudioClip : Object {
		// Seconds; a blank placeholder clip lasts 0 s.
		public float length { get; set; }
	}

	// Play marks the source as playing until Stop, or until its clip's length has passed (unless it loops).
	public class AudioSource : Behaviour {
		float _start;
		bool _playing, _paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time => _playing ? Time.time - _start : 0;
		public bool isPlaying => _playing && !_paused && clip != null && ( loop || Time.time - _start < clip.length );

		public void Play() { if ( clip == null ) return; _start = Time.time; _playing = true; _paused = false; }
		public void Play( ulong delay ) { Play(); }
		public void Stop() { _playing = false; _paused = false; }
		public void Pause() { _paused = true; }
		public void PlayOneShot( AudioClip oneShot ) { }
		public void PlayOneShot( AudioClip oneShot, float volumeScale ) { }

		void OnEnable() { if ( playOnAwake ) Play(); }
	}
}

using UnityEngine;

/// @ingroup guispawnbehaviour
/// @{
/// @file JalriNorSpawnerAnimationEvent.cs
/// @brief JalriNorSpawnerAnimationEvent 클래스(JalriNorSpawnerAnimationEvent class) 파일입니다.
/// @}

/// @ingroup guispawnbehaviour
/// @{
/// @class JalriNorSpawnerAnimationEvent
/// @brief JalriNorSpawnerAnimationEvent 클래스(JalriNorSpawnerAnimationEvent class)<br>
/// @}

/// @ingroup guispawnbehaviour
/// @page guispawnbehaviour_JalriNorSpawnerAnimationEvent JalriNorSpawnerAnimationEvent
/// @brief JalriNorSpawnerAnimationEvent 클래스(JalriNorSpawnerAnimationEvent class)<br>
/// 
/// @sa JalriNorSpawnerAnimationEvent
/// 

public class JalriNorSpawnerAnimationEvent : MonoBehaviour {
	[System.Serializable]
	public class EventEntry {
		public AnimationClip	clip;
		public float				timeFactor;
		public string				eventName;
		public string				parameter;
	}

	[SerializeField]
	EventEntry[]				_events;
	
	static JalriNorSpawnerAnimationEvent	_staticInstance = null;
	
	void Awake() {
		// Only the first instance adds events and survives scene loads. Duplicates destroy their
		// own GameObject before adding anything, so the events are not added again.
		if ( _staticInstance == null ) {
			_staticInstance = this;
			DontDestroyOnLoad( gameObject );
			
			foreach ( EventEntry e in _events ) {
				AnimationEvent ae = new AnimationEvent();
				// timeFactor is a fraction of the clip length. Example: 0.5 on a 2 s clip places
				// the event at 1 s.
				ae.time = e.timeFactor * e.clip.length;
				ae.functionName = e.eventName;
				ae.stringParameter = e.parameter;
				// With DontRequireReceiver, no error is raised when no script handles eventName.
				ae.messageOptions = SendMessageOptions.DontRequireReceiver;
				e.clip.AddEvent( ae );
			}
		}
		else {
			Destroy( gameObject );
		}
	}
	
	void OnDestroy() {
		if ( _staticInstance == this ) {
			_staticInstance = null;
		}
	}
}

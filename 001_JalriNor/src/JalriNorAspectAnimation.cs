using UnityEngine;

/// @ingroup guiaspect
/// @{
/// @file JalriNorAspectAnimation.cs
/// @brief JalriNorAspectAnimation 클래스(JalriNorAspectAnimation class) 파일입니다.
/// @}

/// @ingroup guiaspect
/// @{
/// @class JalriNorAspectAnimation
/// @brief JalriNorAspectAnimation 클래스(JalriNorAspectAnimation class)<br>
/// 
/// Animation 컴포넌트를 제어합니다. 
/// 
/// @sa JalriNorAspectAnimation::Modifier
/// 
/// @}

/// @ingroup guiaspect
/// @page guiaspect_JalriNorAspectAnimation JalriNorAspectAnimation
/// @brief JalriNorAspectAnimation 클래스(JalriNorAspectAnimation class)<br>
/// 
/// Animation 컴포넌트 관련 제어를 담당합니다.
/// 
/// @sa JalriNorAspectAnimation
/// 

public class JalriNorAspectAnimation : MonoBehaviour {
	/// @ingroup guiaspect
	/// @{
	/// @class Modifier
	/// @brief 재생 속도 제어 클래스(Modifier class).  
	/// 
	/// JalriNorAspectAnimation 에서 재생 속도를 제어할 때 사용합니다.
	/// 
	/// @sa JalriNorAspectAnimation
	/// 
	/// @}
	[System.Serializable]
	public class Modifier {
		public string name = string.Empty; ///< 속도 제어 대상 애니메이션 단축이름
		public float length = 1f; ///< 목표 재생 시간(초)
	}
	
	/// 제어 대상 Animation 컴포넌트 배열
	public Animation[] drivenAnimations; 
	
	/// 재생 속도 제어를 위해 사용할 Modifier 배열
	public Modifier[] modifiers;
	
	/// 애니메이션 단축이름에 대해 prefix 문자열
	public string namePrefix = string.Empty;
	
	/// 첫 Update 이전에 한 번 호출되는 MonoBehaviour 메서드
	void Start() {
	}

	/// 프레임마다 호출되는 MonoBehaviour 메서드
	void Update() {
		// Speeds are reapplied every frame, so a speed set elsewhere on a modified clip is
		// overwritten on the next Update.
		ApplyModifiers(); 
	}
	
	/// @copydoc UnityEngine::Animation::Play( string )
	public void Play( string name ) {
		string fullName = FormatFullAnimationName( name );
		foreach ( Animation animation in drivenAnimations ) {
			animation.Play( fullName );
		}
	}

	/// @copydoc UnityEngine::Animation::PlayQueued( string, QueueMode )
	public void PlayQueued( string name, QueueMode mode ) {
		string fullName = FormatFullAnimationName( name );
		foreach ( Animation animation in drivenAnimations ) {
			animation.PlayQueued( fullName, mode );
		}
	}
	
	/// @copydoc UnityEngine::Animation::CrossFade( string )
	public void CrossFade( string name ) {
		string fullName = FormatFullAnimationName( name );
		foreach ( Animation animation in drivenAnimations ) {
			animation.CrossFade( fullName );
		}
	}

	/// @copydoc UnityEngine::Animation::CrossFadeQueued( string, float )
	public void CrossFadeQueued( string name, float fadeLength ) {
		string fullName = FormatFullAnimationName( name );
		foreach ( Animation animation in drivenAnimations ) {
			animation.CrossFadeQueued( fullName, fadeLength );
		}
	}
	
	/// @copydoc UnityEngine::Animation::Stop()
	public void Stop() {
		foreach ( Animation animation in drivenAnimations ) {
			animation.Stop();
		}
	}
	
	/// 주어진 단축이름을 가진 애니메이션 실행 여부를 반환
	public bool IsPlaying( string name ) {
		string fullName = FormatFullAnimationName( name );
		// Queries read only the first Animation and fail when drivenAnimations is empty. The other
		// Animations are not consulted.
		return drivenAnimations[0].IsPlaying( fullName );
	}
	
	/// 주어진 단축이름을 가진 애니메이션 루프 여부를 반환
	public bool GetIsLooped( string name ) {
		string fullName = FormatFullAnimationName( name );
		// A clip must exist under the full prefixed name.
		AnimationClip clip = drivenAnimations[0].GetClip( fullName );
		return clip.wrapMode == WrapMode.Loop;
	}

	/// 주어진 단축이름을 가진 애니메이션의 실행 시간(초)을 반환
	public float GetDuration( string name ) {
		string fullName = FormatFullAnimationName( name );
		AnimationState state = drivenAnimations[0][ fullName ];
		// This is the play time at the current speed. Example: a 2 s clip at speed 0.5 gives 4 s.
		float duration = state.length / state.speed;
		return duration;
	}
	
	//  단축이름에 prefix 문자열을 부과한 전제이름을 반환
	private string FormatFullAnimationName( string shortName ) {
		// The prefix is joined directly, with no separator.
		string fullName = namePrefix + shortName;
		return fullName;
	}

	/// 애니메이션 속도 제어
	private void ApplyModifiers() {
		foreach ( Modifier modifier in modifiers ) {
			// Entries with an empty name or a zero length are skipped, which also keeps the
			// division below from dividing by zero.
			if ( modifier.name == string.Empty || modifier.length == 0 )
				continue;
			
			string fullName = FormatFullAnimationName( modifier.name );
			foreach ( Animation animation in drivenAnimations ) {
				// The speed is set so the clip plays in modifier.length seconds. Example: a 3 s
				// clip with length 1.5 gets speed 2.
				animation[ fullName ].speed = animation[ fullName ].length / modifier.length;
			} 
		}
	}
}

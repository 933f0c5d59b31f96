/*
 * MonoBehaviour base keeping one static instance per TClass: each Awake overwrites it with the
 * newest object and each OnDestroy clears it, even when the destroyed object is not the stored
 * one. Find and TryFind both return that field, null when none is live.
 */
using UnityEngine;

namespace JalriNor.Skeleton {
	public class ZScriptController< TClass > : MonoBehaviour where TClass : ZScriptController< TClass > {
		private static TClass _instance;
		
		#region 생성 / 소멸
		
		static ZScriptController() {
		}
		
		/// <summary>
		/// 프로그램 처음 로딩됬을때 한번 호출
		/// </summary>
		protected virtual void Awake() {
			// An overriding Awake must call the base, or the instance is never stored and DoAwake
			// never runs.
			_instance = this as TClass;
			
			DoAwake();
		}
		
		protected virtual void OnDestroy() {
			DoDestroy();
			_instance = null;
		}

		/// <summary>
		/// 화면 부팅 되면 한번 호출
		/// </summary>
		protected virtual void Start() {
			DoStart();
		}
		
		protected virtual void OnApplicationPause( bool isPaused ) {
			DoPause( isPaused );
		}

		#endregion
		
		#region 속성
		
		public static bool isExist {
			get { return _instance != null; }
		}
		
		#endregion
		
		#region 제어
		
		public static TClass Find() {
			return _instance;
		}

		public static TClass TryFind() {
			return _instance;	
		}

		// 상속 구현용
		protected virtual void DoAwake() {}
		protected virtual void DoDestroy() {}
		protected virtual void DoPause( bool isPaused ) {}
		protected virtual void DoStart() {}

		#endregion
	}

}

/*
 * Persistent MonoBehaviour singleton per TClass where the first Awake wins: it is stored, kept
 * across scene loads by DontDestroyOnLoad and runs DoAwake, while any later instance destroys its
 * own GameObject without running DoAwake. Only the stored instance's OnDestroy runs DoDestroy and
 * clears the field.
 */
using Rect = UnityEngine.Rect;

namespace JalriNor.Skeleton {
	using UnityEngine;
	
	public class ZScriptEgoist<TClass> : MonoBehaviour where TClass : ZScriptEgoist<TClass> {
		private static TClass _sharedInstance;
		
		//=========================================================
		#region 생성
		
		static ZScriptEgoist() {
		}
		
		protected virtual void Awake() {
			if ( _sharedInstance == null ) {
				_sharedInstance = this as TClass;
				DontDestroyOnLoad( this.gameObject );
				DoAwake();
			}
			else {
				Destroy( this.gameObject );
			}
		}
		
		protected virtual void OnDestroy() {
			if ( _sharedInstance == this ) {
				DoDestroy();
				_sharedInstance = null;
			}
		}

		#endregion

		//=========================================================
		#region 속성

		public static TClass		sharedInstance	{ get { return _sharedInstance; } }
		public static bool			hasInstance		{ get { bool b = _sharedInstance != null; return b; } }
		
		#endregion

		//=========================================================
		#region 구현

		protected virtual void	DoAwake() {}
		protected virtual void	DoDestroy() {}
		
		#endregion
	}
}

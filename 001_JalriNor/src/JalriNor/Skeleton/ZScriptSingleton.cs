using UnityEngine;

namespace JalriNor.Skeleton {
	using Obj = Object;
	
	public class ZScriptSingleton< TClass > : MonoBehaviour where TClass : ZScriptSingleton< TClass > {
		private static TClass _sharedInstance;
		
		//=========================================================
		#region 생성
		
		static ZScriptSingleton() {
		}
		
		protected virtual void Awake() {
			_sharedInstance = this as TClass;
			DoAwake();
		}
		
		#endregion
		
		//=========================================================
		#region 속성
		
		public static TClass sharedInstance	{ get { return _sharedInstance; } }
		public static bool hasInstance		{ get { bool b = _sharedInstance != null; return b; } }
		
		#endregion
		
		//=========================================================
		#region 구현
		
		protected virtual void DoAwake() {}
		
		#endregion
	}
}

/*
 * Reads the instance ZScriptEgoist keeps for TClass instead of storing one, so a subclass of this
 * base is never registered; its Awake only calls DoAwake.
 */
using UnityEngine;

namespace JalriNor.Skeleton {
	using Obj = Object;
	
	// The singletons are egoists (globs included); this names the same shared instance.
	public class ZScriptSingleton< TClass > : MonoBehaviour where TClass : ZScriptEgoist< TClass > {
		
		//=========================================================
		#region 생성
		
		static ZScriptSingleton() {
		}
		
		protected virtual void Awake() {
			DoAwake();
		}
		
		#endregion
		
		//=========================================================
		#region 속성
		
		public static TClass sharedInstance	{ get { return ZScriptEgoist< TClass >.sharedInstance; } }
		public static bool hasInstance		{ get { return ZScriptEgoist< TClass >.hasInstance; } }
		
		#endregion
		
		//=========================================================
		#region 구현
		
		protected virtual void DoAwake() {}
		
		#endregion
	}
}

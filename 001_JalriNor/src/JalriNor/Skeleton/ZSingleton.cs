/*
 * Creates TClass with its parameterless constructor on the first read of sharedInstance and
 * returns that object on every later read.
 */
namespace JalriNor.Skeleton {
	public class ZSingleton< TClass > where TClass : ZSingleton< TClass >, new() {
		private static TClass _sharedInstance;
		
		//=========================================================
		#region 생성/소멸
		
		static ZSingleton() {
		}

		#endregion
		
		//=========================================================
		#region 속성
		
		public static TClass sharedInstance { 
			get { 
				if ( _sharedInstance == null ) {
					_sharedInstance = new TClass();
				}
				
				return _sharedInstance; 
			} 
		}
		
		#endregion
	}
	
}

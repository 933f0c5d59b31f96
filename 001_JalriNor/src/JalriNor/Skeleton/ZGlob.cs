/*
 * Plain singleton with two load phases: Load and PostLoad set their flag before running the
 * overridable hook, so the hook already sees it true; flags never reset, and repeat calls rerun
 * the hook.
 */
namespace JalriNor.Skeleton {
	public class ZGlob<TClass> : ZSingleton< TClass >, ZIGlob where TClass : ZGlob< TClass >, new() {
		private bool _isLoaded;
		private bool _isPostLoaded;
		
		protected virtual void DoLoad() {}
		protected virtual void DoPostLoad() {}

		#region ZIGlob
		
		public bool isLoaded {
			get { return _isLoaded; }
		}
		
		public bool isPostLoaded {
			get { return _isPostLoaded; }
		}
		
		public void Load() {
			_isLoaded = true;
			DoLoad();
		}
		
		public void PostLoad() {
			_isPostLoaded = true;
			DoPostLoad();
		}

		#endregion
	}
	
}

using UnityEngine;
using System.Runtime.InteropServices;

namespace TalmeTro.Appirater
{
	/// <summary>
	/// iOS rating through a native plugin linked into the player binary ("__Internal"); rated state
	/// lives on the native side.
	/// </summary>
	public class ZAppiraterIOs : ZGDfiAppiraterManager.IZAppirater
	{
		

		
		[DllImport ("__Internal")] 
		private static extern void _Config(string appId, int daysUntilPrompt, int usesUntilPrompt, int significantEventsUntilPrompt, int timeBeforeReminding, bool isDebug, bool usesAnimation);
		
		[DllImport ("__Internal")] 
		private static extern void _AppLaunched();
		
		[DllImport ("__Internal")] 
		private static extern void _AppEnteredForeground();
		
		[DllImport ("__Internal")] 
		private static extern void _UserDidSignificantEvent();
		
		[DllImport ("__Internal")] 
		private static extern void _RateApp();
		
		[DllImport ("__Internal")] 
		private static extern bool _IsAppRated();
		// daysUntilPrompt: Number of days from first use until you prompt the user with a rating request.
		// usesUntilPrompt: Minimum number of uses until the user is prompted to rate your app.
		// significantEventsUntilPrompt: Minimum number of significant events until the user is prompted to rate your app.
		// timeBeforeReminding: Number of days from first promt until reminder to rate again

		private bool _appCanBeRated;
		
		#region implemented abstract members of IZAppirater

		/// <summary>
		/// Initializes a new instance of the <see cref="ZAppiraterIOs"/> class.
		/// </summary>
		public ZAppiraterIOs ()
		{
			// All thresholds are zero with debug on, so the native side applies no days, uses or
			// events gate before prompting.
			Config("APP_STORE_ID",0,0,0,0,true,true);
		}

		public void appTryRate ()
		{
			// _IsAppRated is queried from native each call; appCanBeRated is cleared only when a
			// prompt is actually requested.
			if(!_IsAppRated()){
				_RateApp();
				_appCanBeRated = false;
			}
		}
		
		public bool appIsRated {
			get {
				return _IsAppRated();
			}
		}
		
		public bool appCanBeRated {
			get {
				return _appCanBeRated;
			}
			set {
				_appCanBeRated = value;
			}
		}
		#endregion
		
		public void Config (string appId, int daysUntilPrompt, int usesUntilPrompt, int significantEventsUntilPrompt, int timeBeforeReminding, bool isDebug, bool usesAnimation)
		{
			_Config (appId, daysUntilPrompt, usesUntilPrompt, significantEventsUntilPrompt, timeBeforeReminding, isDebug, usesAnimation);
		}
		
		public void AppLaunched ()
		{
			_AppLaunched ();
		}
		
		public void AppEnteredForeground ()
		{
			_AppEnteredForeground ();
		}
		
		public void UserDidSignificantEvent ()
		{
			_UserDidSignificantEvent ();
		}
		
		/// <summary>
		/// Duplicates appIsRated; both read native state every time.
		/// </summary>
		public bool IsAppRated {
			get {
				return _IsAppRated ();
			}
		}
	}
}

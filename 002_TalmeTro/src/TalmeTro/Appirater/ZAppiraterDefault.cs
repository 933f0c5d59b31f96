/*
 * Fallback rater that shows an in-game two-button alert from a scheduled fiber. The answer is kept
 * only in this instance's _isAppRated field.
 */
using System.Collections;
using TalmeTro.Appirater;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;
using FF.Flurry;

namespace TalmeTro.Appirater
{
	public class ZAppiraterDefault : ZGDfiAppiraterManager.IZAppirater
	{
		private bool _isAppRated;
		
		private bool _appCanBeRated;
		
		#region implemented abstract members of IZAppirater
		public void appTryRate ()
		{
			// appCanBeRated is cleared before the fiber starts, so repeated calls do not open a
			// second alert while one is showing.
			if(_appCanBeRated && !_isAppRated){
				_appCanBeRated = false;
				ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoApirateApp, null);
			}
		}
		
		public bool appIsRated {
			get {
				return _isAppRated;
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


		private IEnumerator CoApirateApp (object param)
		{
			
			ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert (
				title: ZLocUtility.DevString("RATE US"),
				message: ZLocUtility.DevString("Do you like the game? Give us five!"),
				indexBtnClose: ZGDfiAlertView.indexBtnCloseNone,
				showBg: true,
				btnTitles: new ZGDfiLocalizedString[]{ ZLocUtility.DevString("Cancel"),ZLocUtility.DevString("Rate!")});
			
			jobShowAlert.Begin();
			
			// Polls once per fiber step until the alert holds an answer.
			while (!jobShowAlert.isFetched) {
				yield return null;
			}
			
			// Index 0 is "Cancel" and 1 is "Rate!", following the btnTitles order. Any other index
			// leaves _isAppRated unchanged.
			switch (jobShowAlert.ans.btnIndex) {
			case 0:		
				_isAppRated = false;
				break;
			case 1:
				_isAppRated = true;
				break;
			}
		}
	}
}

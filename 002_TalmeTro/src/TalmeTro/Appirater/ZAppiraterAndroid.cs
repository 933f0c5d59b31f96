/*
 * Shows a native Android rate popup, stores the user's answer in the shared app variables and
 * reports it to the appirater manager. The constructor picks the store URL once. appTryRate opens
 * the popup only while wasAndroidRateSuggested is false. OnRatePopUpClose handles the popup's
 * "complete" event and then sets that flag, so later calls show nothing. appCanBeRated is only
 * stored and returned here.
 */
using System;
using TalmeTro.Appirater;
using JalriNor.Skeleton;
using JalriNor.Global;

namespace TalmeTro.Appirater
{
	public class ZAppiraterAndroid : ZGDfiAppiraterManager.IZAppirater
	{
		
		private bool _appCanBeRated;
		
		private string _rateUrl;
		
		private string _rateUrlGooglePLay ="https://play.google.com/store/apps/details?id=com.alvaro.frightfight";
		
		private string _rateUrlAmazonStore = "http://www.amazon.com/gp/mas/dl/android?p=com.alvaro.frightfight";

		private string _rateText = "Do you like the game? Give us five!";


		/// <summary>
		/// The device check runs once, so the URL is fixed for the life of this instance.
		/// </summary>
		public ZAppiraterAndroid ()
		{
			if(ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAmazon()){
				_rateUrl = _rateUrlAmazonStore;
			}else{
				_rateUrl = _rateUrlGooglePLay;
			}
		}
		#region implemented abstract members of IZAppirater
		public void appTryRate ()
		{
			if(!ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.wasAndroidRateSuggested){
				AndroidRateUsPopUp rateUsPopUp = AndroidRateUsPopUp.Create("Rate Us", _rateText, _rateUrl);
				// The handler detaches itself in OnRatePopUpClose, so no listener stays on the
				// closed popup.
				rateUsPopUp.addEventListener("complete", OnRatePopUpClose);
			}
		}
		
		public bool appIsRated {
			get {
				return ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isAndroidRated;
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

		private void OnRatePopUpClose (CEvent e)
		{
			AndroidRateUsPopUp popUp = e.dispatcher as AndroidRateUsPopUp;
			popUp.removeEventListener("complete",OnRatePopUpClose);
			// The result is matched as a string against the enum names. A value that matches none
			// of the three branches changes no rated state and notifies no one.
			string result = e.data.ToString();
			if(result.Equals(AndroidDialogResult.RATED.ToString())){
				ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isAndroidRated = true;
				ZScriptEgoist<ZGDfiAppiraterManager>.sharedInstance.NcaApiraterDidOptToRate(string.Empty);
			}
			if(result.Equals(AndroidDialogResult.DECLINED.ToString())){
				ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isAndroidRated = false;
				ZScriptEgoist<ZGDfiAppiraterManager>.sharedInstance.NcAppiraterDidDeclineToRate(string.Empty);
			}
			if(result.Equals(AndroidDialogResult.REMIND.ToString())){
				ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isAndroidRated = false;
				ZScriptEgoist<ZGDfiAppiraterManager>.sharedInstance.NcAppiraterDidOptToRemindLater(string.Empty);
			}

			// This is set after every result, including unrecognised ones, so each later
			// appTryRate call does nothing.
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.wasAndroidRateSuggested = true;
		}
	}
}

/*
 * Receives the rating prompt's callbacks by method name, each with a string argument, and turns
 * the three user choices into one eventAppiraterRate call on the event dispatcher with Accept,
 * Decline or Remind; the display and modal-view callbacks do nothing. DoPostLoad picks the rater:
 * ZAppiraterAndroid outside the editor, ZAppiraterDefault inside it.
 */
using UnityEngine;
using TalmeTro.Appirater;
using JalriNor.Skeleton;

public class ZGDfiAppiraterManager: ZScriptGlob<ZGDfiAppiraterManager>
{
	public ZGDfiAppiraterManager ()
	{
	}
	#region implemented abstract members of ZScriptGlob

	private static string resultRateAccept = "Accept";
	private static string resultRateDecline = "Decline";
	private static string resultRateRemind = "Remind";

	public void NcAppiraterDidDisplayAlert (string param)
	{
		
	}
	
	public void NcAppiraterDidDeclineToRate (string param)
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAppiraterRate (resultRateDecline);
	}
	
	public void NcaApiraterDidOptToRate (string param)
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAppiraterRate (resultRateAccept);
	}
	
	public void NcAppiraterDidOptToRemindLater (string param)
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAppiraterRate (resultRateRemind);
	}
	
	public void NcAppiraterWillPresentModalView (string param)
	{

	}
	
	public void NcAppiraterDidDismissModalView (string param)
	{
	
	}

	/// <summary>
	/// appRater stays null until this runs, since this is the only place _appRater is set; the
	/// trigger is handed the chosen rater and is not kept here.
	/// </summary>
	protected override void DoPostLoad ()
	{
		if(!Application.isEditor){
			_appRater = new ZAppiraterAndroid();
		}else{
			_appRater = new ZAppiraterDefault();
		}
		new ZAppiraterRateAppTrigger(_appRater);
	}
	#endregion
	
	private IZAppirater _appRater;
	
	public IZAppirater appRater {
		get {
			return _appRater;
		}
	}
	#region Nested classes
	public interface IZAppirater
	{
		void appTryRate ();
		
		bool appIsRated {
			get;
		}
		
		bool appCanBeRated {
			get;
			set;
		}
	}
	#endregion
}

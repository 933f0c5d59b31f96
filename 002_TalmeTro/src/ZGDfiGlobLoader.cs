/*
 * Builds a fixed list of globs, each created as a child of this object, and runs the list through
 * two passes in list order: every Load, then every PostLoad. Because the passes are split, a
 * glob's PostLoad can rely on every other glob having run Load, whatever its place in the list.
 * Each call is wrapped on its own, so a glob that throws is skipped for that pass only. The scene
 * flow starts in Start, which Unity calls after this Awake, so the splash request comes after
 * app_launch is published.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;
using Logger = UnityEngine.Debug;

/// <summary>
/// The component of the first scene (the preload scene) that starts the program. Before any other
/// scene runs it creates every glob under its own object, which outlives the scene loads, loads
/// them all (the data before the localization), post-loads them all and publishes app_launch. Then
/// the scene manager goes on: splash, login, post-login, menu.
/// </summary>
public class ZGDfiGlobLoader : MonoBehaviour
{
	void Awake()
	{
		// Keeps this object across scene loads, and with it the globs that are created under it
		// below.
		DontDestroyOnLoad( gameObject );
		// Passed to every CreateInstance call, so each glob is made under this persistent object.
		Transform parent = transform;

		// The order of this list is the order of both passes. For example, ZDataManager's Load
		// runs before ZGDfiLocalizationManager's, so moving an entry changes which glob loads
		// first.
		List<ZIGlob> globs = new List<ZIGlob>
		{
			ZScriptGlob<ZScheduleManager>.CreateInstance( parent ),
			ZScriptGlob<ZTimeManager>.CreateInstance( parent ),
			ZScriptGlob<JalriNorJobManager>.CreateInstance( parent ),
			ZScriptGlob<ZDataManager>.CreateInstance( parent ),
			ZScriptGlob<ZEventDispatcher>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiEventDispatcher>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAppVariablesManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiLocalizationManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiDeviceManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiPopupViewManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiUiGridManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiUiGridModuleKeyboard>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiUiGamepadModuleKeyboard>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiGamepadManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiPlayerIoManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiLoginManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiProfileManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiSceneManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiPlayerStatusManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiSoundManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiPromotionManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiPurchaseManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiHiServicePartyInvite>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiHiScriptManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiDailyRewardManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiDailyMissionManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiEnergyManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiLeagueManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiBundleManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAchManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAchReportManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiInnerAdManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiChartBoostManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiExternalAdManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAdVungleManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAddColonyManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiFriendRequestManager>.CreateInstance( parent ),
			ZScriptGlob<SyviLiaFriendsManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiFacebookManager>.CreateInstance( parent ),
			ZScriptGlob<SyviLiaFacebookImageDownloadManager>.CreateInstance( parent ),
			ZScriptGlob<JalriNorPhotonManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiNetworkManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiBuilderLevel>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiLocalNotificationManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiAppiraterManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiFlurryManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiMatManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiOuyaManager>.CreateInstance( parent ),
			ZScriptGlob<SyviLiaGameCenterManager>.CreateInstance( parent ),
			ZScriptGlob<ZGDfiDevManager>.CreateInstance( parent ),
		};
		// Logs the glob count, then the type name of each created glob, separated by commas.
		Logger.Log( "glob loader: " + globs.Count + " globs created: " + string.Join( ", ", globs.ConvertAll( x => x.GetType().Name ) ) );

		// As with scene objects, a glob that throws is logged and the others go on.
		foreach( ZIGlob glob in globs )
		{
			// A glob whose Load threw still gets its PostLoad call in the next loop.
			try { glob.Load(); } catch( System.Exception e ) { Logger.LogException( e ); }
		}
		Logger.Log( "glob loader: globs loaded" );

		foreach( ZIGlob glob in globs )
		{
			try { glob.PostLoad(); } catch( System.Exception e ) { Logger.LogException( e ); }
		}
		Logger.Log( "glob loader: globs post-loaded" );

		// Published only after both passes, so a listener that subscribed during Load or PostLoad
		// receives it.
		ZScriptEgoist<ZEventDispatcher>.sharedInstance.Publish( ZEvent.appLaunch, new ZEventParam() );
		Logger.Log( "glob loader: " + ZEvent.appLaunch + " published" );
	}

	void Start()
	{
		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestSplashScreen().Begin();
	}
}

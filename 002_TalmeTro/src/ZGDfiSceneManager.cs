using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using Logger = UnityEngine.Debug;

/// <summary>
/// Owns the scene changes. Each Request* gives a job that is not begun yet; once begun, it loads
/// its scene and is fetched when the scene is ready. Scene delegates (tutorial scripts) are asked
/// first and may take a menu request over. Where the loaded scene lacks the object that takes the
/// next step (the scenes are engine assets), the load is logged and the request ends there.
/// </summary>
internal class ZGDfiSceneManager : ZScriptGlob<ZGDfiSceneManager>
{
	// The scenes the code names, and the four it leaves unnamed (splash, login, gameplay base; the
	// preload scene is the first scene, the one that holds ZGDfiGlobLoader).
	public const string sceneSplash = "scene_splash";
	public const string sceneLogin = "scene_login";
	public const string sceneMenu = "scene_menu_main";
	public const string sceneGameplay = "scene_gameplay";

	private readonly List<SyviLiaISceneDelegate> _sceneDelegates = new List<SyviLiaISceneDelegate>();
	private bool _isLocked;
	private ZGDfiMenuScreenType _startScreen = ZGDfiMenuScreenType.Root;
	private MenuLastConfig _menuLastConfig;

	protected override void DoPostLoad()
	{
		_menuLastConfig = new MenuLastConfig();
	}

	/// <summary>
	/// True once the scene manager drives the scenes; a scene opened on its own (dev) sees false.
	/// </summary>
	public bool isLocked { get { return _isLocked; } }

	public ZGDfiMenuScreenType startScreen { get { return _startScreen; } }

	public bool shouldShowInterstitialOnStartMenu { get; set; }

	public MenuLastConfig menuLastConfig { get { return _menuLastConfig; } }

	public void AddSceneDelegate( SyviLiaISceneDelegate sceneDelegate )
	{
		_sceneDelegates.Add( sceneDelegate );
	}

	public void RemoveSceneDelegate( SyviLiaISceneDelegate sceneDelegate )
	{
		_sceneDelegates.Remove( sceneDelegate );
	}

	#region Requests

	/// <summary>
	/// The start: the splash scene is added over the preload scene, which then goes.
	/// </summary>
	public ZIJob RequestSplashScreen()
	{
		return new JobRequest( CoSplashScreen );
	}

	public ZIJob RequestMenuLoginScreen()
	{
		return CreateRequest( ZGDfiMenuScreenType.Login, CoMenuLoginScreen );
	}

	public ZIJob RequestPostLoginScreen()
	{
		Logger.Log( "scene manager: post-login" );
		return CreateRequest( ZGDfiMenuScreenType.Root, () => CoMenu( ZGDfiMenuScreenType.Root, null ) );
	}

	/// <summary>
	/// Logs in again with the account's own profile from the backend, then shows the main menu.
	/// </summary>
	public ZIJob RequestReloginMainMenu( string email, string password )
	{
		return CreateRequest( ZGDfiMenuScreenType.Root, () => CoReloginMainMenu( email, password ) );
	}

	public ZIJob RequestMenuScreen( ZGDfiMenuScreenType screenType )
	{
		return CreateRequest( screenType, () => CoMenu( screenType, null ) );
	}

	public ZIJob RequestEndGameMenu( ZGDfiEgContext egContext )
	{
		return CreateRequest( ZGDfiMenuScreenType.MatchResults, () => CoMenu( ZGDfiMenuScreenType.Root, egContext ) );
	}

	public ZIJob RequestGameplay( NorroRel.ZGpConfig gpConfig )
	{
		return new JobRequest( () => CoGameplay( gpConfig ) );
	}

	public ZIJob RequestScene( string sceneName )
	{
		return new JobRequest( () => CoLoadScene( sceneName, false ) );
	}

	#endregion

	#region Implementation

	private ZIJob CreateRequest( ZGDfiMenuScreenType screenType, Func<IEnumerator> funcRun )
	{
		foreach( SyviLiaISceneDelegate sceneDelegate in _sceneDelegates.ToArray() )
		{
			bool isHandled = false;
			ZIJob job = sceneDelegate.TryHandleRequestScene( screenType, ref isHandled );
			if( isHandled )
			{
				return job;
			}
		}
		return new JobRequest( funcRun );
	}

	private IEnumerator CoLoadScene( string sceneName, bool isAdditive )
	{
		_isLocked = true;
		Logger.Log( "scene manager: loading " + sceneName );
		yield return isAdditive ? Application.LoadLevelAdditiveAsync( sceneName ) : Application.LoadLevelAsync( sceneName );
		// One frame more, so the scene's objects have run Start.
		yield return null;
		Logger.Log( "scene manager: " + sceneName + " loaded" );
	}

	private IEnumerator CoSplashScreen()
	{
		// One frame first, so the preload scene's objects have run Start.
		yield return null;
		ZGDfiPreloadConductor preloadConductor = (ZGDfiPreloadConductor)FindObjectOfType( typeof( ZGDfiPreloadConductor ) );
		Logger.Log( "scene manager: preload" + ( preloadConductor == null ? ", no preload conductor in the first scene" : "" ) );
		if( preloadConductor != null )
		{
			preloadConductor.ShowHint( true );
		}

		yield return CoLoadScene( sceneSplash, true );

		if( preloadConductor != null )
		{
			preloadConductor.DestroyPreloadScene();
		}
		// The splash controller requests the login screen after its last splash.
		if( FindObjectOfType( typeof( ZGDfiSplashController ) ) == null )
		{
			Logger.Log( "scene manager: no splash controller in " + sceneSplash + ", going on to the login screen" );
			RequestMenuLoginScreen().Begin();
		}
	}

	private IEnumerator CoMenuLoginScreen()
	{
		yield return CoLoadScene( sceneLogin, false );

		// ZGDfiLoginController logs in when the scene holds it. Without it, its automatic login
		// runs here: the saved account, else a guest with the saved or the template profile.
		if( FindObjectOfType( typeof( ZGDfiLoginController ) ) == null )
		{
			if( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.shouldShowLoginScreen )
			{
				Logger.Log( "scene manager: no login controller in " + sceneLogin + " to show the login buttons" );
				yield break;
			}

			ZSection profileCore = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.TryReadExistingProfileCore();
			string profileSource = profileCore != null ? "the saved profile" : "the default profile";
			string email;
			string password;
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.GetCredentials( out email, out password );
			if( profileCore == null || string.IsNullOrEmpty( password ) || string.IsNullOrEmpty( email ) )
			{
				if( profileCore == null )
				{
					profileCore = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( TalmeTro.ZProfileKey.defaultProfileName );
				}
				ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedInGuest, null, null );
			}
			else
			{
				ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, email, password );
			}
			Logger.Log( "scene manager: no login controller in " + sceneLogin + ", logged in" + ( ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest ? " as a guest" : "" ) + " with " + profileSource );

			yield return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.CoCreateProfile( profileCore );
			RequestPostLoginScreen().Begin();
		}
	}

	private IEnumerator CoReloginMainMenu( string email, string password )
	{
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.DestroyProfile();

		TalmeTro.ZJobLoginSignIn jobSignIn = new TalmeTro.ZJobLoginSignIn( email, password, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId );
		yield return this.BeginAndWaitJob( jobSignIn );
		ZSection profileCore = jobSignIn.isSuccessful ? jobSignIn.ans.profileCore : null;
		if( profileCore == null )
		{
			profileCore = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile( TalmeTro.ZProfileKey.defaultProfileName );
		}

		ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn( ZGDfiLoginManager.State.LoggedIn, email, password );
		yield return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.CoCreateProfile( profileCore );
		yield return CoMenu( ZGDfiMenuScreenType.Root, null );
	}

	/// <summary>
	/// Loads the menu scene and starts the menu on the screen; after a match the end game master
	/// then takes over.
	/// </summary>
	private IEnumerator CoMenu( ZGDfiMenuScreenType screenType, ZGDfiEgContext egContext )
	{
		_startScreen = screenType;
		yield return CoLoadScene( sceneMenu, false );

		ZGDfiMenuController menuController = ZGDfiMenuController.Find();
		if( menuController == null )
		{
			Logger.Log( "scene manager: no menu controller in " + sceneMenu );
			yield break;
		}
		menuController.StartMenu( _startScreen );

		if( egContext != null )
		{
			ZGDfiEndGameMaster endGameMaster = ZGDfiEndGameMaster.Create( egContext );
			if( endGameMaster != null )
			{
				endGameMaster.Begin();
			}
		}
	}

	private IEnumerator CoGameplay( NorroRel.ZGpConfig gpConfig )
	{
		yield return CoLoadScene( sceneGameplay, false );

		if( ZGDfiGpController.Find() == null )
		{
			Logger.Log( "scene manager: no gameplay controller in " + sceneGameplay );
			yield break;
		}
		ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance.BuildGameScene( gpConfig );
	}

	/// <summary>
	/// A request's job: runs its coroutine once begun, then is fetched.
	/// </summary>
	private class JobRequest : ZJob<ZAnsSimple>
	{
		private readonly Func<IEnumerator> _funcRun;

		public JobRequest( Func<IEnumerator> funcRun )
		{
			_funcRun = funcRun;
		}

		protected override void DoBegin()
		{
			StartCoroutine( CoRun() );
		}

		private IEnumerator CoRun()
		{
			yield return _funcRun();
			Fetch( new ZAnsSimple( true ) );
		}
	}

	#endregion

	/// <summary>
	/// The last choices made in the menu, for the next match set-up. Save keeps the character of the
	/// first player and the boost in the app variables, where a new start reads them back.
	/// </summary>
	internal class MenuLastConfig
	{
		public ZGDfiMenuArenaType arenaType;
		public string boostId;
		public List<ZGDfiMatchMasterModuleFfa.PlayerData> localPlayers;
		public ZGDfiMatchMaster.MatchType matchType;

		public MenuLastConfig()
		{
			ResetToDefault();
			localPlayers[0].characterType = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastCharacter;
			boostId = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastBoostId;
		}

		public void Save()
		{
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastCharacter = localPlayers[0].characterType;
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastBoostId = boostId;
		}

		/// <summary>
		/// One entry for each local player, Player0 first.
		/// </summary>
		public void ResetToDefault()
		{
			arenaType = ZGDfiMenuArenaType.None;
			boostId = string.Empty;
			matchType = ZGDfiMatchMaster.MatchType.Unknown;
			localPlayers = new List<ZGDfiMatchMasterModuleFfa.PlayerData>();
			foreach( ZGDfiMenuPlayerType playerType in new[] { ZGDfiMenuPlayerType.Player0, ZGDfiMenuPlayerType.Player1, ZGDfiMenuPlayerType.Player2, ZGDfiMenuPlayerType.Player3 } )
			{
				localPlayers.Add( new ZGDfiMatchMasterModuleFfa.PlayerData( playerType, ZGDfiMenuCharacterType.Wolf ) );
			}
		}
	}
}

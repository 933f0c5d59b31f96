using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

/// <summary>
/// Runs the setup of a match, from the first setup screen to the level build, as an ordered list
/// of stages plus modules that each write their part of the game config. It lives on a named,
/// persistent object and is destroyed when the flow ends or is cancelled.
/// </summary>
class ZGDfiMatchMaster : MonoBehaviour
	, ZGDfiIMenuDelegate
{
	/// <summary>
	/// Find, TryFind and isExists all look the master up by this object name.
	/// </summary>
	const string goName = "!match_master";
	const string goModulesName = "modules";
	const string goStagesName = "stages";

	List<ZGDfiMatchMasterModule> _modules = new List<ZGDfiMatchMasterModule>();
	List<ZGDfiMatchMasterStage> _stages = new List<ZGDfiMatchMasterStage>();

	GameObject _containerModules;
	GameObject _containerStages;

	ZGDfiIMenuController _menuController;

	MatchType _matchType;
	ZGpModeType _modeType;
	ZGpConfig _gpConfig;

	// Visible in Inspector for debugging
	[SerializeField] ZGDfiMatchMasterStage _initialStage;
	[SerializeField] ZGDfiMatchMasterStage _stagePreGameStart;
	[SerializeField] ZGDfiMatchMasterStage _curStage;
	[SerializeField] bool _isBegun;

	public enum MatchType
	{
		Unknown,
		FfaLocal,
		TeamLocal,
		TrainingLocal,
		TrainingOnline,
		FfaOnline,
		FfaOnlineQuick,
		DuelOnline,
		TeamBrawlOnline,
		ChallengeLocal,
		FfaOnlinePartyJoined,
		FfaOnlinePartyCreator,
		FfaLocalToOnline,
		FfaOnlineDev,
	}

	#region Unity

	/// <summary>
	/// Creates child containers for modules and stages, and registers this object as a menu
	/// delegate. Requires a "menu_panel" object with ZGDfiMenuController.
	/// </summary>
	void Awake()
	{
		_containerModules = new GameObject(goModulesName);
		_containerModules.transform.parent = this.transform;
		_containerModules.transform.LocalReset();

		_containerStages = new GameObject(goStagesName);
		_containerStages.transform.parent = this.transform;
		_containerStages.transform.LocalReset();

		var goMenu = GameObject.Find("menu_panel");
		_menuController = goMenu.GetComponent<ZGDfiMenuController>();
		_menuController.AddMenuDelegate(this);
	}

	#endregion

	public ZGDfiIMenuController menuController
	{
		get { return _menuController; }
	}

	public ZGDfiMatchMasterStage curStage
	{
		get { return _curStage; }
	}

	public bool isBegun
	{
		get { return _isBegun; }
	}

	public ZGpModeType modeType
	{
		get { return _modeType; }
	}

	/// <summary>
	/// Goes into the room properties and must be equal for two players to meet in a random match.
	/// The code holds no grading rule, so every player has the same grade.
	/// </summary>
	public int playerGrade
	{
		get { return 0; }
	}

	#region Creation

	/// <summary>
	/// Returns null for Unknown and the types that have no flow (team, online training, dev).
	/// </summary>
	public static ZGDfiMatchMaster Create(MatchType matchType)
	{
		switch (matchType)
		{
			case MatchType.FfaLocal:
			case MatchType.TrainingLocal:
			case MatchType.ChallengeLocal:
				return CreateLocal(matchType);
			case MatchType.FfaOnline:
			case MatchType.FfaOnlineQuick:
			case MatchType.DuelOnline:
			case MatchType.FfaOnlinePartyCreator:
			case MatchType.FfaOnlinePartyJoined:
				return CreateOnline(matchType);
			default:
				return null;
		}
	}

	/// <summary>
	/// Creates a master of the last match type, with the last menu choices in its modules, for
	/// SwitchToStagePreGameStart after Begin.
	/// </summary>
	public static ZGDfiMatchMaster CreateReplay()
	{
		var lastConfig = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig;
		var result = Create(lastConfig.matchType);
		var characterType = lastConfig.localPlayers[0].characterType;

		var moduleFfa = result.TryGetModule<ZGDfiMatchMasterModuleFfa>();
		if (moduleFfa != null)
		{
			var playerType = moduleFfa.localPlayers[0].playerType;
			moduleFfa.SetupCurGamerSlot(playerType, characterType, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name);
		}
		var moduleArena = result.TryGetModule<ZGDfiMatchMasterModuleArena>();
		if (moduleArena != null)
		{
			moduleArena.SetArenaType(lastConfig.arenaType);
		}
		var moduleTraining = result.TryGetModule<ZGDfiMatchMasterModuleTraining>();
		if (moduleTraining != null)
		{
			moduleTraining.SetupCurGamerSlot(characterType);
		}
		var moduleChallenge = result.TryGetModule<ZGDfiMatchMasterModuleChallenge>();
		if (moduleChallenge != null)
		{
			moduleChallenge.SetupCurGamerSlot(characterType);
		}
		return result;
	}

	public static bool isExists()
	{
		return null != GameObject.Find(goName);
	}

	public static ZGDfiMatchMaster TryFind()
	{
		GameObject go = GameObject.Find(goName);
		return (null != go) ? go.GetComponent<ZGDfiMatchMaster>() : null;
	}

	/// <summary>
	/// Unlike TryFind, this assumes the master exists.
	/// </summary>
	public static ZGDfiMatchMaster Find()
	{
		return GameObject.Find(goName).GetComponent<ZGDfiMatchMaster>();
	}

	#endregion

	#region Modules

	public TModule AddModule<TModule>() where TModule : ZGDfiMatchMasterModule
	{
		// The object name is the type name with the base name removed, written with underscores.
		string goName = typeof(TModule).Name.StringByTryRemovingSubstring(typeof(ZGDfiMatchMasterModule).Name).ToUnderscoreDelimitted();
		GameObject go = new GameObject(goName);
		go.transform.parent = _containerModules.transform;
		go.transform.LocalReset();

		TModule module = go.AddComponent<TModule>();
		module.owner = this;
		_modules.Add(module);

		return module;
	}

	public TModule GetModule<TModule>() where TModule : ZGDfiMatchMasterModule
	{
		return this.TryGetModule<TModule>();
	}

	/// <summary>
	/// Returns the first module assignable to TModule (callers ask for the abstract party module),
	/// or null.
	/// </summary>
	public TModule TryGetModule<TModule>() where TModule : ZGDfiMatchMasterModule
	{
		return (TModule)_modules.FirstOrDefault(x => x is TModule);
	}

	#endregion

	#region Stages

	public TStage AddStage<TStage>() where TStage : ZGDfiMatchMasterStage
	{
		string stageId = typeof(TStage).Name.StringByTryRemovingSubstring(typeof(ZGDfiMatchMasterStage).Name).ToUnderscoreDelimitted();
		// A 1-based prefix keeps the stage objects in list order, for example "2_screen".
		string goName = string.Format("{0}_{1}", _stages.Count + 1, stageId);
		GameObject go = new GameObject(goName);
		go.transform.parent = _containerStages.transform;
		go.transform.LocalReset();

		TStage stage = go.AddComponent<TStage>();
		stage.owner = this;
		_stages.Add(stage);

		return stage;
	}

	ZGDfiMatchMasterStage AddStageScreen(ZGDfiMenuScreenType screenType)
	{
		var stage = AddStage<ZGDfiMatchMasterStageScreen>();
		stage.screenType = screenType;
		return stage;
	}

	public void SetupInitialStage(ZGDfiMatchMasterStage stage)
	{
		_initialStage = stage;
	}

	/// <summary>
	/// The new stage is the neighbour of the given stage in the direction of travel.
	/// </summary>
	public void SwitchStage(ZGDfiMatchMasterStage curStage, ZDirWay dirWay)
	{
		var newStageIndex = _stages.IndexOf(curStage) + (int)dirWay.ToIndexOffset();
		SwitchToStage(_stages[newStageIndex], dirWay);
	}

	/// <summary>
	/// Skips the setup screens (replay): goes forward to the first stage after them.
	/// </summary>
	public void SwitchToStagePreGameStart()
	{
		SwitchToStage(_stagePreGameStart, ZDirWay.Forward);
	}

	void SwitchToStage(ZGDfiMatchMasterStage stage, ZDirWay dirWay)
	{
		// The current stage ends before the next one begins.
		_curStage.End();
		_curStage = stage;
		_curStage.Begin(dirWay);
	}

	#endregion

	#region Game config

	/// <summary>
	/// Created once; Initializer modules set it up first (the Ffa module creates the FfaDef), then
	/// the Default ones change it.
	/// </summary>
	public ZGpConfig GetOrCreateGpConfig()
	{
		if (null == _gpConfig)
		{
			_gpConfig = new ZGpConfig();
			_gpConfig.modeType = _modeType;
			foreach (var module in _modules.OrderByDescending(x => x.priority))
			{
				module.SetupGpConfig(_gpConfig);
			}
		}
		return _gpConfig;
	}

	public void DestroyGpConfig()
	{
		_gpConfig = null;
	}

	#endregion

	/// <summary>
	/// Requires SetupInitialStage to have been called. The screens are locked before the modules
	/// and the first stage begin.
	/// </summary>
	public void Begin()
	{
		_isBegun = true;
		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.matchType = _matchType;

		ZGDfiMenuController.Find().PushScreenLock(this, true);

		foreach (var module in _modules)
		{
			module.Begin();
		}

		_curStage = _initialStage;
		_curStage.Begin(ZDirWay.Forward);
	}

	/// <summary>
	/// Undoes Begin, saves the menu config, then destroys this object.
	/// </summary>
	public void End()
	{
		_isBegun = false;

		if (ZGDfiMenuController.isExist)
		{
			ZGDfiMenuController.Find().PopScreenLock(this);
		}

		foreach (var module in _modules)
		{
			module.End();
		}

		_curStage.End();

		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.Save();

		_menuController.RemoveMenuDelegate(this);
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// Like End, but cancels the modules and the current stage, resets the menu config and returns
	/// the current stage's job (null when there is nothing to wait for).
	/// </summary>
	public ZIJob Cancel()
	{
		_isBegun = false;

		if (ZGDfiMenuController.isExist)
		{
			ZGDfiMenuController.Find().PopScreenLock(this);
		}

		foreach (var module in _modules)
		{
			module.Cancel();
		}

		var resultJob = _curStage.Cancel();

		_menuController.RemoveMenuDelegate(this);
		GameObject.Destroy(this.gameObject);

		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.ResetToDefault();

		return resultJob;
	}

	#region Private

	static ZGDfiMatchMaster CreateEmpty(MatchType matchType, ZGpModeType modeType)
	{
		var go = new GameObject(goName);
		GameObject.DontDestroyOnLoad(go);

		var result = go.AddComponent<ZGDfiMatchMaster>();
		result._matchType = matchType;
		result._modeType = modeType;
		return result;
	}

	/// <summary>
	/// Cancel(Root), the setup screen(s), BuildLevel, End. The level build is the pre-game stage.
	/// </summary>
	static ZGDfiMatchMaster CreateLocal(MatchType matchType)
	{
		var modeType = (matchType == MatchType.TrainingLocal) ? ZGpModeType.Training
			: (matchType == MatchType.ChallengeLocal) ? ZGpModeType.Challenge : ZGpModeType.Ffa;
		var result = CreateEmpty(matchType, modeType);

		result.AddModule<ZGDfiMatchMasterModuleLocal>();
		result.AddStage<ZGDfiMatchMasterStageCancel>().screenType = ZGDfiMenuScreenType.Root;
		switch (matchType)
		{
			case MatchType.TrainingLocal:
				result.AddModule<ZGDfiMatchMasterModuleTraining>();
				result.SetupInitialStage(result.AddStageScreen(ZGDfiMenuScreenType.SetupTrainingLocal));
				break;
			case MatchType.ChallengeLocal:
				result.AddModule<ZGDfiMatchMasterModuleChallenge>();
				result.SetupInitialStage(result.AddStageScreen(ZGDfiMenuScreenType.SetupChallengeLocal));
				break;
			default:
				result.AddModule<ZGDfiMatchMasterModuleFfa>();
				result.AddModule<ZGDfiMatchMasterModuleMultiplyGamepads>();
				result.AddModule<ZGDfiMatchMasterModuleArena>();
				result.SetupInitialStage(result.AddStageScreen(ZGDfiMenuScreenType.SetupFfaLocal));
				result.AddStageScreen(ZGDfiMenuScreenType.ArenaSelect);
				break;
		}
		result._stagePreGameStart = result.AddStage<ZGDfiMatchMasterStageBuildLevel>();
		result.AddStage<ZGDfiMatchMasterStageEnd>();
		return result;
	}

	/// <summary>
	/// Cancel(Root), the setup, arena, boost and upgrade screens (quick play: QuickSetup instead),
	/// EnergyCheck, SaveSelectedParams, MatchMake, EnergySpend, MatchSetup, BuildLevel, End. The
	/// pre-game stage is the one after the energy check.
	/// </summary>
	static ZGDfiMatchMaster CreateOnline(MatchType matchType)
	{
		var result = CreateEmpty(matchType, ZGpModeType.Ffa);

		result.AddModule<ZGDfiMatchMasterModuleFfa>();
		result.AddModule<ZGDfiMatchMasterModuleOnline>();
		result.AddModule<ZGDfiMatchMasterModuleArena>();
		result.AddModule<ZGDfiMatchMasterModuleBoost>();
		if (matchType == MatchType.FfaOnlinePartyJoined)
		{
			result.AddModule<ZGDfiMatchMasterModulePartyJoiner>();
		}
		else
		{
			result.AddModule<ZGDfiMatchMasterModulePartyCreator>();
		}

		result.AddStage<ZGDfiMatchMasterStageCancel>().screenType = ZGDfiMenuScreenType.Root;
		if (matchType == MatchType.FfaOnlineQuick)
		{
			result.SetupInitialStage(result.AddStage<ZGDfiMatchMasterStageQuickSetup>());
		}
		else
		{
			result.SetupInitialStage(result.AddStageScreen((matchType == MatchType.DuelOnline) ? ZGDfiMenuScreenType.SetupDuelOnline : ZGDfiMenuScreenType.SetupFfaOnline));
			result.AddStageScreen(ZGDfiMenuScreenType.ArenaSelect);
			result.AddStageScreen(ZGDfiMenuScreenType.BoostSelect);
			result.AddStage<ZGDfiMatchMasterStageScreenUpgrade>().screenType = ZGDfiMenuScreenType.Upgrade;
		}
		result.AddStage<ZGDfiMatchMasterStageEnergyCheck>();
		result._stagePreGameStart = result.AddStage<ZGDfiMatchMasterStageSaveSelectedParams>();
		result.AddStage<ZGDfiMatchMasterStageMatchMake>();
		result.AddStage<ZGDfiMatchMasterStageEnergySpend>();
		result.AddStage<ZGDfiMatchMasterStageMatchSetup>();
		result.AddStage<ZGDfiMatchMasterStageBuildLevel>();
		result.AddStage<ZGDfiMatchMasterStageEnd>();
		return result;
	}

	#endregion

	#region ZGDfiIMenuDelegate

	/// <summary>
	/// Hands arrow clicks to the current stage.
	/// </summary>
	public bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
	{
		return _curStage.TryHandleScreenWayClick(dirWay, context);
	}

	#endregion
}

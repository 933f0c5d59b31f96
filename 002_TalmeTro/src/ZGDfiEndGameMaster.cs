/*
 * Runs the after-match flow as a persistent object that holds an ordered list of stages and a list
 * of modules. Create picks a scenario from the last menu config's match type, and each scenario
 * fills the stage list and marks the results screen stage as the first to run. Begin locks the
 * menu screen, begins the modules in the order they were added, and then starts that first stage.
 * Menu clicks go to the current stage, which moves through the list with SwitchStage. End or
 * Cancel unlocks the menu, winds down the modules and the current stage, and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using PlayerIOClient;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.ObjectModel;
using JalriNor.DotNet;

using TalmeTro;
using TalmeTro.PlayerIo;

/// <summary>
/// Registers itself as a menu delegate in Awake, so menu navigation clicks reach
/// TryHandleScreenWayClick and are passed on to the current stage.
/// </summary>
class ZGDfiEndGameMaster : MonoBehaviour, ZGDfiIMenuDelegate
{
	public enum EndGameType
	{
		Unknown = 0,

		Online,
		Local
	}

	/// <summary>
	/// GameObject.Find looks the master up by this exact name, so only the first object with this
	/// name is ever found.
	/// </summary>
	private const string goName="!end_game_master";

	private const string goModulesName="modules";
	private const string goStagesName="stages";

	private GameObject _containerModules;

	private GameObject _containerStages;

	private ZGDfiIMenuController _menuController;

	/// <summary>
	/// Set through SetupInitialStage and read by Begin; Begin dereferences it, so it must be set
	/// before Begin runs.
	/// </summary>
	[SerializeField]
	private ZGDfiEndGameMasterStage _initialStage;

	/// <summary>
	/// Holds null until Begin runs, so End, Cancel and TryHandleScreenWayClick depend on Begin
	/// having been called first.
	/// </summary>
	[SerializeField]
	private ZGDfiEndGameMasterStage _curStage;

	[SerializeField]
	private bool _isBegun=false;

	private ZGDfiEgContext _egContext;

	private List<ZGDfiEndGameMasterModule> _modules=new List<ZGDfiEndGameMasterModule>();
	/// <summary>
	/// Insertion order is the stage order: SwitchStage moves by list index, and AddStage numbers
	/// the object names from this list's count.
	/// </summary>
	private List<ZGDfiEndGameMasterStage> _stages=new List<ZGDfiEndGameMasterStage>();

	public ZGDfiEndGameMasterStage curStage
	{
		get
		{
			return _curStage;
		}
	}

	public ZGDfiEgContext egContext
	{
		get
		{
			return _egContext;
		}
		set
		{
			_egContext=value;
		}
	}

	/// <summary>
	/// Under AddComponent, Awake runs before the creator can set egContext, so nothing here can
	/// rely on egContext. The scene must hold an object named "menu_panel" with a
	/// ZGDfiMenuController, or GetComponent is called on null.
	/// </summary>
	void Awake()
	{
		_containerModules=new GameObject(goModulesName);
		_containerModules.transform.parent=transform;
		_containerModules.transform.LocalReset();

		_containerStages=new GameObject(goStagesName);
		_containerStages.transform.parent=transform;
		_containerStages.transform.LocalReset();

		GameObject menu=GameObject.Find("menu_panel");
		_menuController=menu.GetComponent<ZGDfiMenuController>();
		_menuController.AddMenuDelegate(this);
	}

	public ZGDfiIMenuController menuController
	{
		get
		{
			return _menuController;
		}
	}

	public bool isBegun
	{
		get
		{
			return _isBegun;
		}
	}

	public static ZGDfiEndGameMaster Create(ZGDfiEgContext egContext)
	{
		ZGDfiEndGameMaster endGameMaster=null;

		// Every online match type, including FfaLocalToOnline, gets the scenario with a reward
		// stage. TeamLocal reuses the training scenario. Unknown and unlisted types fall through
		// and return null, so callers must check for null.
		switch(ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.matchType)
		{
		case ZGDfiMatchMaster.MatchType.Unknown:
		{
		}
			break;

		case ZGDfiMatchMaster.MatchType.DuelOnline:
		case ZGDfiMatchMaster.MatchType.FfaOnline:
		case ZGDfiMatchMaster.MatchType.FfaOnlineQuick:
		case ZGDfiMatchMaster.MatchType.FfaOnlinePartyJoined:
		case ZGDfiMatchMaster.MatchType.FfaOnlinePartyCreator:
		case ZGDfiMatchMaster.MatchType.TeamBrawlOnline:
		case ZGDfiMatchMaster.MatchType.FfaLocalToOnline:
		case ZGDfiMatchMaster.MatchType.TrainingOnline:
		case ZGDfiMatchMaster.MatchType.FfaOnlineDev:
		{
			endGameMaster=CreateFfaOnlineEndGameScenario(egContext);
		}
			break;

		case ZGDfiMatchMaster.MatchType.TrainingLocal:
		{
			endGameMaster=CreateTrainingLocalEndGameScenario(egContext);
		}
			break;

		case ZGDfiMatchMaster.MatchType.FfaLocal:
		{
			endGameMaster=CreateFfaLocalEndGameScenario(egContext);
		}
			break;

		case ZGDfiMatchMaster.MatchType.ChallengeLocal:
		{
			endGameMaster=CreateChallengeLocalEndGameScenario(egContext);
		}
			break;

		case ZGDfiMatchMaster.MatchType.TeamLocal:
		{
			endGameMaster=CreateTrainingLocalEndGameScenario(egContext);
		}
			break;

		default:
		{
		}
			break;
		}

		return endGameMaster;
	}

	public static bool isExists()
	{
		GameObject endGameMasterGo=GameObject.Find(goName);

		return endGameMasterGo!=null;
	}

	/// <summary>
	/// Returns null when no master object exists; Find below dereferences the lookup result
	/// directly and so throws instead.
	/// </summary>
	public static ZGDfiEndGameMaster TryFind()
	{
		ZGDfiEndGameMaster endGameMaster=null;

		GameObject endGameMasterGo=GameObject.Find(goName);
		if (endGameMasterGo!=null)
		{
			endGameMaster=endGameMasterGo.GetComponent<ZGDfiEndGameMaster >();
		}

		return endGameMaster;
	}

	public static ZGDfiEndGameMaster Find()
	{
		GameObject endGameMasterGo=GameObject.Find(goName);

		ZGDfiEndGameMaster endGameMaster=endGameMasterGo.GetComponent<ZGDfiEndGameMaster>();

		return endGameMaster;
	}

	public TModule AddModule<TModule>()
		where TModule : ZGDfiEndGameMasterModule
	{
		// The base class name is removed from the type name, so a module named with the
		// ZGDfiEndGameMasterModule prefix gets a short object name built from what follows.
		string moduleName= typeof(TModule).Name.StringByTryRemovingSubstring(typeof(ZGDfiEndGameMasterModule).Name).ToUnderscoreDelimitted();

		GameObject moduleGo=new GameObject(moduleName);

		moduleGo.transform.parent=_containerModules.transform;
		moduleGo.transform.LocalReset();

		TModule module=moduleGo.AddComponent<TModule>();
		module.owner=this;

		_modules.Add(module);

		return module;
	}

	public TModule GetModule<TModule>()
		where TModule : ZGDfiEndGameMasterModule
	{
		TModule module=TryGetModule<TModule>();

		return module;
	}

	/// <summary>
	/// Matches by assignability, so asking for a base type returns the first added module of any
	/// subtype. With no match the result is null, and GetModule returns that same null.
	/// </summary>
	public TModule TryGetModule<TModule>()
		where TModule : ZGDfiEndGameMasterModule
	{
		TModule module=(TModule)_modules.FirstOrDefault(x => typeof(TModule).IsAssignableFrom(x.GetType()));

		return module;
	}

	public TStage AddStage<TStage>()
		where TStage : ZGDfiEndGameMasterStage
	{
		string stageNameFragment=typeof(TStage).Name.StringByTryRemovingSubstring(typeof(ZGDfiEndGameMasterStage).Name).ToUnderscoreDelimitted();
		// The name is prefixed with the 1-based position. For example, the third stage added,
		// ZGDfiEndGameMasterStageEnd, is named "3_" plus the fragment made from "End".
		string stageName=string.Format("{0}_{1}", _stages.Count+1, stageNameFragment);

		GameObject stageGo=new GameObject(stageName);

		stageGo.transform.parent=_containerStages.transform;
		stageGo.transform.LocalReset();

		TStage stage=stageGo.AddComponent<TStage>();
		stage.owner=this;

		_stages.Add(stage);

		return stage;
	}

	public void SetupInitialStage(ZGDfiEndGameMasterStage stage)
	{
		_initialStage=stage;
	}

	public void SwitchStage(ZGDfiEndGameMasterStage curStage, ZDirWay dirWay, object context=null)
	{
		// The index comes from the stage passed in, but the stage that is ended is the stored
		// current one. The target is that index plus the direction's offset, read straight from
		// the list, so an offset that lands outside the list throws.
		int idx=_stages.IndexOf(curStage);
		int idxTarget=idx + dirWay.ToIndexOffset();

		_curStage.End();
		_curStage=_stages[idxTarget];
		_curStage.Begin(dirWay, context);
	}

	public void Begin()
	{
		_isBegun=true;

		// The lock is keyed by this object, and End and Cancel pop it with the same key. Modules
		// begin before the first stage, so they are running when that stage's screen appears.
		ZScriptController<ZGDfiMenuController>.Find().PushScreenLock(this, true);

		foreach(ZGDfiEndGameMasterModule module in _modules)
		{
			module.Begin();
		}

		_curStage=_initialStage;
		_curStage.Begin(ZDirWay.Forward, null);
	}

	public void End()
	{
		_isBegun=false;

		// The menu controller may no longer exist at teardown, so the unlock is skipped in that
		// case rather than searching for it.
		if (ZScriptController<ZGDfiMenuController>.isExist)
		{
			ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
		}

		foreach(ZGDfiEndGameMasterModule module in _modules)
		{
			module.End();
		}

		_curStage.End();

		// A normal end saves the last menu config, while Cancel resets it to defaults instead.
		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.Save();

		_menuController.RemoveMenuDelegate(this);
		// Unity destroys the object later in the frame, so the calls above still run on live
		// components.
		Destroy(this.gameObject);
	}

	public ZIJob Cancel()
	{
		_isBegun=false;

		if (ZScriptController<ZGDfiMenuController>.isExist)
		{
			ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
		}

		foreach(ZGDfiEndGameMasterModule module in _modules)
		{
			module.Cancel();
		}

		// The stage's restoring job is passed back to the caller, who must run it; this master is
		// destroyed regardless.
		ZIJob restoringJob=curStage.Cancel();

		_menuController.RemoveMenuDelegate(this);
		Destroy(this.gameObject);

		ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.ResetToDefault();

		return restoringJob;
	}

	private static ZGDfiEndGameMaster CreateEmptyEndGameMaster(ZGDfiEgContext egContext)
	{
		GameObject endGameMasterGo=GameObject.Find(goName);

		endGameMasterGo=new GameObject(goName);
		// Survives scene loads, so the after-match flow can outlive the match scene; only End and
		// Cancel remove it.
		DontDestroyOnLoad(endGameMasterGo);

		ZGDfiEndGameMaster endGameMaster=endGameMasterGo.AddComponent<ZGDfiEndGameMaster>();
		endGameMaster.egContext=egContext;

		return endGameMaster;
	}
	
	private static ZGDfiEndGameMaster CreateTrainingLocalEndGameScenario(ZGDfiEgContext egContext)
	{
		ZGDfiEndGameMaster endGameMaster=CreateEmptyEndGameMaster(egContext);

		// In every scenario the cancel stage is added first and the end stage last, so the initial
		// results stage always sits between them.
		ZGDfiEndGameMasterStageCancel egStageCancel=endGameMaster.AddStage<ZGDfiEndGameMasterStageCancel>();
		egStageCancel.screenType=ZGDfiMenuScreenType.Root;

		ZGDfiEndGameMasterStageScreen egStageScreenResults=endGameMaster.AddStage<ZGDfiEndGameMasterStageScreen>();
		egStageScreenResults.screenType=ZGDfiMenuScreenType.MatchResults;

		ZGDfiEndGameMasterStageEnd egStageEnd=endGameMaster.AddStage<ZGDfiEndGameMasterStageEnd>();
		egStageEnd.screenType=ZGDfiMenuScreenType.Root;

		endGameMaster.SetupInitialStage(egStageScreenResults);

		return endGameMaster;
	}

	private static ZGDfiEndGameMaster CreateFfaLocalEndGameScenario(ZGDfiEgContext egContext)
	{
		ZGDfiEndGameMaster endGameMaster=CreateEmptyEndGameMaster(egContext);
		
		ZGDfiEndGameMasterStageCancel egStageCancel=endGameMaster.AddStage<ZGDfiEndGameMasterStageCancel>();
		egStageCancel.screenType=ZGDfiMenuScreenType.Root;
		
		ZGDfiEndGameMasterStageScreen egStageScreenResults=endGameMaster.AddStage<ZGDfiEndGameMasterStageScreen>();
		egStageScreenResults.screenType=ZGDfiMenuScreenType.FfaLocalResult;
		
		ZGDfiEndGameMasterStageEnd egStageEnd=endGameMaster.AddStage<ZGDfiEndGameMasterStageEnd>();
		egStageEnd.screenType=ZGDfiMenuScreenType.Root;
		
		endGameMaster.SetupInitialStage(egStageScreenResults);
		
		return endGameMaster;
	}

	private static ZGDfiEndGameMaster CreateChallengeLocalEndGameScenario(ZGDfiEgContext egContext)
	{
		ZGDfiEndGameMaster endGameMaster=CreateEmptyEndGameMaster(egContext);
		
		ZGDfiEndGameMasterStageCancel egStageCancel=endGameMaster.AddStage<ZGDfiEndGameMasterStageCancel>();
		egStageCancel.screenType=ZGDfiMenuScreenType.Root;
		
		ZGDfiEndGameMasterStageScreen egStageScreenResults=endGameMaster.AddStage<ZGDfiEndGameMasterStageScreen>();
		egStageScreenResults.screenType=ZGDfiMenuScreenType.ChallengeLocalReward;
		
		ZGDfiEndGameMasterStageEnd egStageEnd=endGameMaster.AddStage<ZGDfiEndGameMasterStageEnd>();
		egStageEnd.screenType=ZGDfiMenuScreenType.Root;
		
		endGameMaster.SetupInitialStage(egStageScreenResults);
		
		return endGameMaster;
	}
	
	private static ZGDfiEndGameMaster CreateFfaOnlineEndGameScenario(ZGDfiEgContext egContext)
	{
		ZGDfiEndGameMaster endGameMaster=CreateEmptyEndGameMaster(egContext);
		
		ZGDfiEndGameMasterStageCancel egStageCancel=endGameMaster.AddStage<ZGDfiEndGameMasterStageCancel>();
		egStageCancel.screenType=ZGDfiMenuScreenType.Root;
		
		ZGDfiEndGameMasterStageScreen egStageScreenResults=endGameMaster.AddStage<ZGDfiEndGameMasterStageScreen>();
		egStageScreenResults.screenType=ZGDfiMenuScreenType.MatchResults;

		// Only online scenarios place this reward stage between the results stage and the end
		// stage.
		ZGDfiEndGameMasterStageScreenMatchReward egStageScreenMatchReward=endGameMaster.AddStage<ZGDfiEndGameMasterStageScreenMatchReward>();
		egStageScreenMatchReward.screenType=ZGDfiMenuScreenType.MatchRewards;

		ZGDfiEndGameMasterStageEnd egStageEnd=endGameMaster.AddStage<ZGDfiEndGameMasterStageEnd>();
		egStageEnd.screenType=ZGDfiMenuScreenType.Root;
		
		endGameMaster.SetupInitialStage(egStageScreenResults);
		
		return endGameMaster;
	}

	public bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
	{
		return _curStage.TryHandleScreenWayClick(dirWay, context);
	}
}

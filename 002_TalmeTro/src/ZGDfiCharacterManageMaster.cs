/*
 * Runs the character-management flow as a persistent object named goName, holding modules that
 * last the whole flow and an ordered list of stages, one of them current. Create builds it: Awake
 * adds two containers and registers it as a menu delegate, then modules, stages and the initial
 * stage are added. Begin locks menu screens and begins the modules and the initial stage, and
 * screen-way clicks go to the current stage, which may call SwitchStage. End and Cancel finish the
 * modules and the stage, unlock the screens, save or reset the menu config, unregister and destroy
 * the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Potato;
using JalriNor.Unity3d;

class ZGDfiCharacterManageMaster : MonoBehaviour
    , ZGDfiIMenuDelegate
{
    /// <summary>
    /// This is the name that Find, TryFind and isExists search for. GameObject.Find matches only
    /// active objects.
    /// </summary>
    const string goName = "!character_manage_master";
    const string goModulesName = "modules";
    const string goStagesName = "stages";

    List<ZGDfiCharacterManageMasterModule> _modules = new List<ZGDfiCharacterManageMasterModule>();
    /// <summary>
    /// Stages are indexed in the order they are added, and SwitchStage moves between neighbors by
    /// index.
    /// </summary>
    List<ZGDfiCharacterManageMasterStage> _stages = new List<ZGDfiCharacterManageMasterStage>();

    GameObject _containerModules;
    GameObject _containerStages;

    ZGDfiIMenuController _menuController;

    // Visible in Inpsector for debugging
    [SerializeField] ZGDfiCharacterManageMasterStage _initialStage;

    [SerializeField] ZGDfiCharacterManageMasterStage _curStage;
    public ZGDfiCharacterManageMasterStage curStage
    {
        get{ return this._curStage; }
    }

    [SerializeField] bool _isBegun;

    #region Unity

    void Awake()
    {
        // Unity runs Awake inside AddComponent on an active object. The containers therefore exist
        // before Create calls AddModule and AddStage.
        _containerModules = new GameObject(goModulesName);
        _containerModules.transform.parent = this.transform;
        _containerModules.transform.LocalReset();

        _containerStages = new GameObject(goStagesName);
        _containerStages.transform.parent = this.transform;
        _containerStages.transform.LocalReset();

        // A scene object named menu_panel with a ZGDfiMenuController must exist, or the following
        // lines throw.
        var goMenu = GameObject.Find("menu_panel");
        _menuController = goMenu.GetComponent<ZGDfiMenuController>();
        _menuController.AddMenuDelegate(this);
    }

    #endregion

    public ZGDfiIMenuController menuController
    {
        get { return _menuController; }
    }

    public bool isBegun
    {
        get { return _isBegun; }
    }

    #region CharacterManage

    public enum CharacterManageType
    {
        Unknown,
        CharacterManage,
    }

    #endregion

    #region Creation

    public static ZGDfiCharacterManageMaster Create(CharacterManageType characterManageType)
    {
        ZGDfiCharacterManageMaster manager = null;

        switch (characterManageType)
        {
            case CharacterManageType.CharacterManage:
                manager = CreateCharacterManage();
                break;
            case CharacterManageType.Unknown:
            default:
                break;
        }

        return manager;
    }

    public static bool isExists()
    {
        var go = GameObject.Find(goName);
        return null != go;
    }

    public static ZGDfiCharacterManageMaster TryFind()
    {
        ZGDfiCharacterManageMaster resultManager = null;
        GameObject go = GameObject.Find(goName);
        if (null != go)
        {
            resultManager = go.GetComponent<ZGDfiCharacterManageMaster>();
        }
        return resultManager;
    }

    /// <summary>
    /// Unlike TryFind, this throws when no object named goName exists.
    /// </summary>
    public static ZGDfiCharacterManageMaster Find()
    {
        GameObject go = GameObject.Find(goName);
        var resultManager = go.GetComponent<ZGDfiCharacterManageMaster>();
        return resultManager;
    }

    #endregion

    #region Modules

    public TModule AddModule<TModule>() where TModule : ZGDfiCharacterManageMasterModule
    {
        // Names the object after the type minus the base class name, so
        // ZGDfiCharacterManageMasterModuleUpgrade becomes Upgrade before the underscore helper
        // runs.
        string goName = typeof(TModule).Name.StringByTryRemovingSubstring(typeof(ZGDfiCharacterManageMasterModule).Name).ToUnderscoreDelimitted();
        GameObject go = new GameObject(goName);
        go.transform.parent = _containerModules.transform;
        go.transform.LocalReset();

        TModule module = go.AddComponent<TModule>();
        module.owner = this;
        _modules.Add(module);

        return module;
    }

    /// <summary>
    /// Gets the module.
    /// </summary>
    /// <typeparam name="TModule">The type of the module.</typeparam>
    public TModule GetModule<TModule>() where TModule : ZGDfiCharacterManageMasterModule
    {
        // Same as TryGetModule, so it also returns null when no module matches.
        var result = this.TryGetModule<TModule>();
        return result;
    }

    /// <summary>
    /// Tries to get the module.
    /// </summary>
    /// <typeparam name="TModule">The type of the module.</typeparam>
    public TModule TryGetModule<TModule>() where TModule : ZGDfiCharacterManageMasterModule
    {
        // Returns the first module assignable to TModule, in add order, or null.
        var result = (TModule)_modules.FirstOrDefault(x => x is TModule);
        return result;
    }

    #endregion

    #region Stages

    public TStage AddStage<TStage>() where TStage : ZGDfiCharacterManageMasterStage
    {
        string stageId = typeof(TStage).Name.StringByTryRemovingSubstring(typeof(ZGDfiCharacterManageMasterStage).Name).ToUnderscoreDelimitted();
        // Prefixes the 1-based position, so the second stage added is named 2_ followed by its id.
        string goName = string.Format("{0}_{1}", _stages.Count + 1, stageId);
        GameObject go = new GameObject(goName);
        go.transform.parent = _containerStages.transform;
        go.transform.LocalReset();

        TStage stage = go.AddComponent<TStage>();
        stage.owner = this;
        _stages.Add(stage);

        return stage;
    }

    #endregion

    #region Player Control

    public void SetupInitialStage(ZGDfiCharacterManageMasterStage stage)
    {
        _initialStage = stage;
    }

    public void SwitchStage(ZGDfiCharacterManageMasterStage curStage, ZDirWay dirWay)
    {
        // The neighbor is the index plus dirWay's offset. IndexOf gives -1 for a stage not in the
        // list, and the result must stay within _stages or the indexer throws. _curStage is
        // assigned before Begin, so a stage that ends or cancels the master from its DoBegin is
        // already current.
        var curStageIndex = _stages.IndexOf(curStage);
        var newStageIndex = curStageIndex + (int)dirWay.ToIndexOffset();

        _curStage.End();
        _curStage = _stages[newStageIndex];
        _curStage.Begin(dirWay);
    }

    #endregion

    public void Begin()
    {
        _isBegun = true;

        // Change Menu state
        //  - Lock Screens
        //  - Hide Arrows
        ZGDfiMenuController.Find().PushScreenLock(this, true);

        // Begin Modules
        foreach (var module in _modules)
        {
            // Modules begin before any stage, so state a module sets in DoBegin, such as the
            // upgrade module's character type, is already in place when the first stage starts.
            module.Begin();
        }

        // Begin Stages
        // First Stage
        _curStage = _initialStage;
        // SetupInitialStage must have been called first, since a null initial stage throws here.
        _curStage.Begin(ZDirWay.Forward);
    }

    public void End()
    {
        _isBegun = false;

        // Change Menu state
        //  - Unlock Screens
        //  - Show Arrows
        if (ZGDfiMenuController.isExist)
        {
            // Pops the lock pushed in Begin, keyed by this instance. Skipped when the menu
            // controller is already gone.
            ZGDfiMenuController.Find().PopScreenLock(this);
        }

        // End Modules
        foreach (var module in _modules)
        {
            module.End();
        }

        // When reached from the End stage, this ends that same stage, because SwitchStage made it
        // current before beginning it.
        _curStage.End();

        // Save state
        ZGDfiSceneManager.sharedInstance.menuLastConfig.Save();

        _menuController.RemoveMenuDelegate(this);
        // Unity destroys the object at the end of the frame, so the caller's remaining code still
        // runs.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Cancels this instance and retruns the job of current stage.
    /// Canceling assumes that some stage did cancel.
    /// </summary>
    /// <returns>Returns the job of current stage.</returns>
    public ZIJob Cancel()
    {
        // When reached from the Cancel stage's DoBegin, curStage is that stage, and its base
        // DoCancel returns null.
        _isBegun = false;

        // Change Menu state
        //  - Unlock Screens
        //  - Show Arrows
        if (ZGDfiMenuController.isExist)
        {
            ZGDfiMenuController.Find().PopScreenLock(this);
        }

        // End Modules
        foreach (var module in _modules)
        {
            // Modules get Cancel rather than End here. Unlike End, the menu config is reset to
            // default instead of saved.
            module.Cancel();
        }

        // Return current stage's Job
        var resultJob = this.curStage.Cancel();

        _menuController.RemoveMenuDelegate(this);
        GameObject.Destroy(this.gameObject);

        // Reset state
        ZGDfiSceneManager.sharedInstance.menuLastConfig.ResetToDefault();

        return resultJob;
    }

    #region Private

    static ZGDfiCharacterManageMaster CreateEmptyCharacterManageMaster()
    {
        var go = GameObject.Find(goName);
        go = new GameObject(goName);
        // Kept across scene loads, so only End or Cancel removes it.
        GameObject.DontDestroyOnLoad(go);

        var resultManager = go.AddComponent<ZGDfiCharacterManageMaster>();
        return resultManager;
    }

    /// <summary>
    /// Creates the Character Manage Master for main menu flow.
    /// </summary>
    /// <returns>Returns an instance of ZGDfiCharacterManageMaster.</returns>
    static ZGDfiCharacterManageMaster CreateCharacterManage()
    {
        // Add order fixes the stage indices: 0 cancel, 1 character-manage screen, 2 upgrade
        // screen, 3 end. The flow starts at index 1, so moving toward 0 cancels it and moving from
        // 2 toward 3 ends it.
        var result = CreateEmptyCharacterManageMaster();

        // Modules
        result.AddModule<ZGDfiCharacterManageMasterModuleUpgrade>();

        // Stages
        result.AddStage<ZGDfiCharacterManageMasterStageCancel>();

        var stageCharacayerManage = result.AddStage<ZGDfiCharacterManageMasterStageScreen>();
        stageCharacayerManage.screenType = ZGDfiMenuScreenType.CharacterManage;

        var stageUpgrades = result.AddStage<ZGDfiCharacterManageMasterStageScreen>();
        stageUpgrades.screenType = ZGDfiMenuScreenType.Upgrade;

        result.AddStage<ZGDfiCharacterManageMasterStageEnd>();

        // What we show first
        result.SetupInitialStage(stageCharacayerManage);
        return result;
    }

    #endregion

    #region ZGDfiMenuDelegate

    /// <summary>
    /// Tries the handle screen way click.
    /// </summary>
    /// <param name="dirWay">The dir way.</param>
    /// <param name="context">The optional context.</param>
    public bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
    {
        // Before Begin, _curStage is null and this throws. The current stage decides whether the
        // click is consumed.
        return _curStage.TryHandleScreenWayClick(dirWay, context);
    }

    #endregion
}

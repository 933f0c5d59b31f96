/*
 * Central match controller that keeps modules keyed by type, end-game conditions and handlers
 * keyed by type, and stages keyed by stage type. DoAwake registers the modules already under
 * goModuleContainer and adds four defaults; callers then set gpConfig, add their own modules and
 * call Begin, which starts modules in descending priority order and then the conditions. When a
 * condition reports being reached, handlers are tried in turn until one takes it. EndGame ends
 * modules, cancels conditions, requests the menu and raises match end, while stages move forward
 * to the next higher registered stage type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using JalriNor.DotNet;
using FF.Utility;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiGpController : ZScriptController<ZGDfiGpController> {
  //
  public GameObject goModuleContainer;

  //
  private ZGDfiIEgContextProducer _egContextProducer;
  private ZGDfiGpStage _curStage;
  private NorroRel.ZGpConfig _gpConfig;
  private bool _isBegun;
  private bool _isGameEnded;

  //
  private IDictionary<Type, ZGDfiGpModule> _typeToModule = new Dictionary<Type, ZGDfiGpModule>();
  private IDictionary<Type, ZGDfiEgCondition> _typeToEgCondition = new Dictionary<Type, ZGDfiEgCondition>();
  private IDictionary<Type, ZGDfiIEgHandler> _typeToEgHandler = new Dictionary<Type, ZGDfiIEgHandler>();
  /// <summary>
  /// One stage per stage type; AddStage throws on a duplicate.
  /// </summary>
  private IDictionary<ZGDfiGpStage.Type, ZGDfiGpStage> _stages = new Dictionary<ZGDfiGpStage.Type, ZGDfiGpStage>();

  //
  public event Action<ZGDfiGpModule> eventModuleAdd {
    add { this._eventModuleAdd += value; }
    remove { this._eventModuleAdd -= value; }
  }

  public event Action eventGpBegun {
    add { this._eventGpBegun += value; }
    remove { this._eventGpBegun -= value; }
  }

  //
  private Action<ZGDfiGpModule> _eventModuleAdd = (a) => { };
  private Action _eventGpBegun = () => { };

  //
  #region ZScriptController implementation
  protected override void DoAwake() {
    // locate modules
    foreach (Transform childTrans in this.goModuleContainer.transform) {
      var childGo = childTrans.gameObject;
      // Every child of the container must carry a ZGDfiGpModule; it is registered under its
      // runtime type.
      var module = childGo.GetComponent<ZGDfiGpModule>();
      module.gpController = this;

      this._typeToModule.Add(module.GetType(), module);
      this._eventModuleAdd(module);
    }

    // add default modules
    this.AddModule<ZGDfiGpModuleGpo>();
    // If the container already holds a module of one of these default types, the dictionary Add
    // inside AddModule throws.
    this.AddModule<ZGDfiGpModuleRespawn>();
    this.AddModule<ZGDfiGpModuleCamera>();
    this.AddModule<ZGDfiGpModulePause>();

    // keeps screen on during match
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }

  private void Start() {
    // The InMatch status is pushed with this controller as its owner, and DoDestroy pops it again.
    ZGDfiPlayerStatusManager.sharedInstance.PushPlayerStatus(this, TalmeTro.ZPlayerStatus.InMatch);
  }

  protected override void DoDestroy() {
    // The manager is touched only if an instance still exists.
    if (ZGDfiPlayerStatusManager.hasInstance) {
      ZGDfiPlayerStatusManager.sharedInstance.PopPlayerStatus(this);
    }
  }
  #endregion

  //
  public bool isBegun {
    get { return this._isBegun; }
  }

  public bool isGameEnded {
    get { return this._isGameEnded; }
  }

  public NorroRel.ZGpConfig gpConfig {
    get { return this._gpConfig; }
    set { this._gpConfig = value; }
  }

  //
  public TModule AddModule<TModule>() where TModule : ZGDfiGpModule, new() {
    // The game object is named after the module type with the shared prefix stripped, e.g.
    // ZGDfiGpModuleTimer yields a name built from "Timer".
    var moduleName = typeof(TModule).Name.StringByRemovingSubstring("ZGDfiGpModule").ToUnderscoreDelimitted();

    var go = new GameObject(moduleName);
    go.transform.parent = this.goModuleContainer.transform;
    go.transform.LocalReset();

    var module = (TModule)go.AddComponent<TModule>();
    module.gpController = this;

    // Registered under TModule rather than the runtime type, so it is found later by that same
    // type argument.
    this._typeToModule.Add(typeof(TModule), module);
    this._eventModuleAdd(module);

    return module;
  }

  public TModule GetModule<TModule>() where TModule : ZGDfiGpModule {
    // Same as TryGetModule, so it also returns null when no module of that exact type is
    // registered.
    TModule module = this.TryGetModule<TModule>();

    return module;
  }

  public TModule TryGetModule<TModule>() where TModule : ZGDfiGpModule {
    var module = (TModule)null;

    if (this.HasModule<TModule>()) {
      module = (TModule)this._typeToModule[typeof(TModule)];
    }

    return module;
  }

  public bool HasModule<TModule>() {
    var has = this._typeToModule.ContainsKey(typeof(TModule));

    return has;
  }

  //
  public void StartWithStage(ZGDfiGpStage.Type stageType) {
    // The stage type must have been added with AddStage; otherwise _curStage is null and Begin
    // throws.
    var stageTarget = this.TryGetStage(stageType);

    this._curStage = stageTarget;
    this._curStage.Begin();
  }

  public void SwitchToNextStage(ZGDfiGpStage curStage) {
    // Ends the current stage, then scans the enum values in ascending order and starts the first
    // registered one greater than the old type. For example, with types A < B < C and only A and C
    // added, ending A begins C. If no higher stage is registered, nextStage stays null and the
    // call to Begin throws.
    this._curStage.End();

    // preserve current stage type
    var curStagePrevious = this._curStage;
    // The current stage is cleared while the next one is searched.
    this._curStage = null;

    // get next stage
    var nextStage = (ZGDfiGpStage)null;
    {
      // find enums high in priority
      foreach (ZGDfiGpStage.Type stageType in Enum.GetValues(typeof(ZGDfiGpStage.Type))) {
        if (stageType > curStagePrevious.type) {
          var stageTarget = this.TryGetStage(stageType);

          if (stageTarget != null) {
            nextStage = stageTarget;
            break;
          }
        }
      }
    }

    //
    this._curStage = nextStage;
    this._curStage.Begin();
  }

  //
  public void AddStage(ZGDfiGpStage stage) {
    this._stages.Add(stage.type, stage);
  }

  //
  public void AddEgCondition<TCondition>(TCondition egCondition) where TCondition : ZGDfiEgCondition {
    this._typeToEgCondition.Add(typeof(TCondition), egCondition);
    // The controller subscribes to each condition it holds, and RemoveEgCondition unsubscribes
    // before dropping it.
    egCondition.eventConditionReach += this.OnEgConditionReach;
  }

  public void RemoveEgCondition<TCondition>() where TCondition: ZGDfiEgCondition {
    // The indexer throws if no condition of that type was added.
    var egCondition = this._typeToEgCondition[typeof(TCondition)];
    egCondition.eventConditionReach -= this.OnEgConditionReach;

    this._typeToEgCondition.Remove(typeof(TCondition));
  }

  public TCondition TryGetEgCondition<TCondition>() where TCondition: ZGDfiEgCondition {
    var egCondition = (TCondition)null;

    if (this._typeToEgCondition.ContainsKey(typeof(TCondition))) {
      egCondition = (TCondition)this._typeToEgCondition[typeof(TCondition)];
    }

    return egCondition;
  }

  public TCondition GetEgCondition<TCondition>() where TCondition: ZGDfiEgCondition {
    TCondition egCondition = this.TryGetEgCondition<TCondition>();

    return egCondition;
  }

  //
  public void AddEgHandler<THandler>(THandler egHandler) where THandler: ZGDfiIEgHandler {
    // One handler per type; handlers are tried in dictionary enumeration order when a condition is
    // reached.
    this._typeToEgHandler.Add(typeof(THandler), egHandler);
  }

  public void RemoveEgHandler<THandler>() where THandler: ZGDfiIEgHandler {
    this._typeToEgHandler.Remove(typeof(THandler));
  }

  //
  public ZGDfiIEgContextProducer GetEgContextProducer() {
    return this._egContextProducer;
  }

  public void SetEgContextProducer(ZGDfiIEgContextProducer egContextProducer) {
    // The producer is only stored and handed back here; nothing in this class calls it.
    this._egContextProducer = egContextProducer;
  }

  //
  public void ExitToMenu(ZGDfiEgContext egmContext) {
    // destroy modules
    foreach (ZGDfiGpModule module in this._typeToModule.Values) {
      // Each module gets TryEnd before any menu is requested.
      module.TryEnd();
    }

    //
    var inter = (JalriNor.ZIJob)null;

    // With a context the end-game menu is shown; without one the root menu is shown, and a local
    // training match first sets the flag to show an interstitial on the start menu.
    if (egmContext != null) {
      // showcase end-game manu
      inter = ZGDfiSceneManager.sharedInstance.RequestEndGameMenu(egmContext);
    } else {
      // present matching interstitial on menu intro
      if (this.gpConfig.mediumType == NorroRel.ZMediumType.Local &&
          this.gpConfig.modeType == NorroRel.ZGpModeType.Training
      ) {
        ZGDfiSceneManager.sharedInstance.shouldShowInterstitialOnStartMenu = true;
      }

      inter = ZGDfiSceneManager.sharedInstance.RequestMenuScreen(ZGDfiMenuScreenType.Root);
    }

    // Whichever job was requested is begun here, and the scene change runs through it.
    inter.Begin();
  }

  /// <summary>
  /// Begin match.
  /// </summary>
  public void Begin() {
    // reorder modules by their priority
    var orderedModules = from item in this._typeToModule.Values
                         orderby item.priority.ToInt() descending
                         select item;

    // Modules with higher priority values begin first.
    foreach (var module in orderedModules) {
      module.Begin();
    }

    // Conditions begin only after every module has begun.
    foreach (var egCondition in this._typeToEgCondition.Values) {
      egCondition.Begin();
    }

    //
    this._isBegun = true;
    // isBegun is already true when the begun event's subscribers run.
    this._eventGpBegun();
  }

  public void EndGame(ZGDfiEgContext egContext) {
    this._isGameEnded = true;

    // end modules
    foreach (var module in this._typeToModule.Values) {
      // Modules get End here, and ExitToMenu below then calls TryEnd on each one again.
      module.End();
    }

    // cancel egContitions
    foreach (var egCondition in this._typeToEgCondition.Values) {
      egCondition.TryCancel();
    }

    //
    this.ExitToMenu(egContext);

    // isBegun is cleared only after the menu job has begun, and match end is raised last.
    this._isBegun = false;
    ZGDfiEventDispatcher.sharedInstance.eventMatchEnd(egContext);
  }

  //
  #region helper/callback methods (private or protected)
  public ZGDfiGpStage TryGetStage(ZGDfiGpStage.Type stageType) {
    var stage = (ZGDfiGpStage)null;

    if (this._stages.ContainsKey(stageType)) {
      stage = this._stages[stageType];
    }

    return stage;
  }

  public void OnEgConditionReach(ZGDfiEgCondition egCondition) {
    var isHandled = false;
    // Stops at the first handler that returns true, and the handlers after it are not asked.
    foreach (var egHandler in this._typeToEgHandler.Values) {
      var directive = egHandler.TryHandleEndGame(egCondition);
      if (directive) {
        isHandled = true;
        break;
      }
    }
  }
  #endregion
}

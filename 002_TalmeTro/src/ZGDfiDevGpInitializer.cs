/*
 * Sets up a local development match from the actors already placed in the scene. Awake does a dev
 * login unless the scene manager is locked. Start builds a local config (Challenge, or
 * free-for-all on a fixed arena with slot 0 local), stores it on the controller and adds the
 * local, staff and timer modules, plus the challenge module when asked. Each actor then gets a
 * player, traits and base stats from character data, after which the match begins and the HUD
 * controllers picked in hudSettings are created. The match-start event is raised even when the
 * scene has no actors.
 */
using System;
using System.Linq;

using UnityEngine;

using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

using FF.Utility;

internal class ZGDfiDevGpInitializer : MonoBehaviour {
  #region definition: HudSettings
  /// <summary>
  /// Flags choosing which HUD controllers Start instantiates after the match begins; the cursor
  /// controller is created whatever these say.
  /// </summary>
  [Serializable]
  public class HudSettings {
    //
    public bool enableMessages = true;
    public bool enableIndicators = true;
    public bool enablePlayerCounters = true;
    public bool enableTimer = true;
  }
  #endregion

  public bool isChallenge;
  public bool shouldAddAi;
  /// <summary>
  /// When false, Start goes ahead even if the scene manager is locked.
  /// </summary>
  public bool shouldCheckScreenLock = true;
  public bool shouldFollowFirstActor = true;
  public HudSettings hudSettings = new HudSettings();

  //
  #region Unity lifecycle
  private void Awake() {
    if (!ZGDfiSceneManager.sharedInstance.isLocked) {
      // dev login
      ZGDfiDevManager.sharedInstance.DevLogin();
    }
  }

  private void Start() {
    //
    var isReady = !this.shouldCheckScreenLock || (this.shouldCheckScreenLock && !ZGDfiSceneManager.sharedInstance.isLocked);
    if (isReady) {
      // construct gp configs
      var gpConfig = new NorroRel.ZGpConfig();

      gpConfig.mediumType = NorroRel.ZMediumType.Local;
      gpConfig.mediumDef = new NorroRel.ZGpConfig.LocalDef();

      if (this.isChallenge) {
        gpConfig.modeType = NorroRel.ZGpModeType.Challenge;
        var challengeDef = new NorroRel.ZGpConfig.ChallengeDef();
      } else {
        gpConfig.modeType = NorroRel.ZGpModeType.Ffa;
        var def = new NorroRel.ZGpConfig.FfaDef();
        gpConfig.modeDef = def;

        def.arenaNum = NorroRel.ZArenaNum.Manor1;
        def.matchDuration = 0;
        // Only slot 0 is listed as local in the free-for-all definition.
        def.localSlotIndexes.Clear();
        def.localSlotIndexes.Add(0);
      }

      // start
      var gpController = ZGDfiGpController.Find();
      gpController.gpConfig = gpConfig;

      // The object module is one of the defaults the controller adds in its own awake step, so it
      // is expected to be present here.
      var gpo = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleGpo>();
      var moduleCamera = gpController.GetModule<ZGDfiGpModuleCamera>();

      gpController.AddModule<ZGDfiGpModuleLocal>();
      var staff = gpController.AddModule<ZGDfiGpModuleStaff>();
      gpController.AddModule<ZGDfiGpModuleTimer>();

      // enable challenge module
      if (this.isChallenge) {
        gpController.AddModule<ZGDfiGpModuleChallenge>();
      }

      //
      var actors = gpo.actors.all;
      // With no actors, all player setup, Begin and the HUD are skipped, but the match-start event
      // below still fires.
      if (actors.Count() > 0) {
        // setup players for this device
        int i = 0;
        // The actor at this enumeration position gets slot index 0 and local control; every other
        // actor gets no slot and, if shouldAddAi is set, an AI.
        int indicesSlotOrderOfPlayerControl = 0;

        foreach (var go in actors) {
          // separate names
          var name = go.name;
          var ssmIdOfPlayerCharacter = string.Empty;
          // A suffix with the running index keeps actor names distinct, e.g. two actors named
          // "knight" become "knight_0" and "knight_1"; the unsuffixed name is kept for the player
          // name.
          go.name = name + "_" + i;

          // setup actor
          if (i == indicesSlotOrderOfPlayerControl) {
            ZGDfiBuilderLevel.sharedInstance.SetupActorLocal(go, i, false);
          } else {
            ZGDfiBuilderLevel.sharedInstance.SetupActorLocal(go, null, this.shouldAddAi);
          }

          // attach pre-added impacts
          go.aspectImpact.AttachPreAddedImpacts();

          // update player
          var characterType = (NorroRel.ZCharacterType)ZEnumUtility.FromEnumId(typeof(NorroRel.ZCharacterType), go.typeName);
          var player = ZGDfiBuilderLevel.sharedInstance.BuildPlayerBase(
            i,
            characterType,
            0,
            0,
            ssmIdOfPlayerCharacter,
            name,
            false,
            0);

          ZGDfiBuilderLevel.sharedInstance.SetupPlayerLocal(player, gpConfig.modeType);

          // associate player to actor
          go.player = player;
          // Player and actor point at each other, so code can reach either one from the other.
          player.actor = go;

          staff.ConnectPlayer(player);

          // update slot
          var slot = new NorroRel.ZGpConfig.Slot();
          slot.characterType = characterType;
          slot.playerId = ssmIdOfPlayerCharacter;
          slot.playerName = player.playerName;

          // attach traits
          var sectionTrait = ZDataUtility.GetValue<ZSection>(TalmeTro.ZDataKey.dataCharacters, go.typeName, TalmeTro.ZDataKey.characterTraits);
          go.traitConductor.AttachTo(go, sectionTrait);

          // reset stats
          var statKeys = ZGDfiCacheStat.GetStatKeys(go.GetType());
          // Every stat key of the actor's runtime type gets its base value from character data
          // keyed by the type's enum id, and a missing entry falls back to 0.
          foreach (var statKey in statKeys) {
            var statBaseValue = ZDataUtility.TryGetValue<float>(TalmeTro.ZDataKey.dataCharacters,
                                                                0f,
                                                                ZEnumUtility.ToEnumId(characterType),
                                                                TalmeTro.ZDataKey.characterStats,
                                                                statKey);

            go.GetStat(statKey).baseValue = statBaseValue;
          }

          ++i;
        }

        // setup slot control
        staff.localSlotIndexes = new int[] { indicesSlotOrderOfPlayerControl };

        ZGDfiBuilderLevel.sharedInstance.ResetupPlatformsLocal();
        ZGDfiBuilderLevel.sharedInstance.ResetupBonusPortalsLocal(true);

        // camera follows first actor
        if (this.shouldFollowFirstActor) {
          // move camera to first actor
          var firstActor = actors.First();
          moduleCamera.gpCamera.SwitchToFollowTarget(firstActor.transform);
        }

        // enable audio source
        var sectionCamera = moduleCamera.gpCamera.transform.FindChild("camera_main");
        var audioSource = sectionCamera.GetComponent<AudioSource>();
        audioSource.enabled = true;

        // start game play
        gpController.Begin();

        // instantiate HUD
        var hudCond = ZGDfiHudConductor.Find();

        // HUD controllers are instantiated only after Begin and registered with the HUD conductor
        // one by one.
        if (this.hudSettings.enableIndicators) {
          var go = UnityEngine.Object.Instantiate(hudCond.context.prefabIndicatorController) as ZGDfiHudIndicatorController;
          hudCond.AddModule(go.gameObject);
        }

        if (this.hudSettings.enableMessages) {
          var go = UnityEngine.Object.Instantiate(hudCond.context.prefabMessageController) as ZGDfiHudMessageController;
          hudCond.AddModule(go.gameObject);
        }

        if (this.hudSettings.enablePlayerCounters) {
          var go = UnityEngine.Object.Instantiate(hudCond.context.prefabPlayerController) as ZGDfiHudPlayerController;
          hudCond.AddModule(go.gameObject);
        }

        if (this.hudSettings.enableTimer) {
          var go = UnityEngine.Object.Instantiate(hudCond.context.prefabTimerController) as ZGDfiHudTimerController;
          hudCond.AddModule(go.gameObject);
        }

        {
          // The cursor controller has no setting and is always added.
          var go = UnityEngine.Object.Instantiate(hudCond.context.prefabCursorController) as ZGDfiHudCursorController;
          hudCond.AddModule(go.gameObject);
        }
      }

      //
      ZGDfiEventDispatcher.sharedInstance.eventMatchStart(gpConfig);
    }
  }
  #endregion
}

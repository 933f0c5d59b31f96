/*
 * Builds a match scene for one of three game modes and fills it with players and actors.
 * BuildGameScene starts one coroutine per mode, and each coroutine does the same steps: load an
 * arena additively, wait for the load, take the gameplay controller from that scene and add mode
 * modules to it, then replace the arena's actors with built ones. Every participant is made the
 * same way: BuildPlayerBase, then BuildActorBase (which reads the player's slot index), then a
 * Setup call that attaches driver modules for local, master or slave behaviour. Platforms, bonus
 * portals and respawn points get matching drivers, the HUD and camera are set up, and only then
 * does the controller begin and the match-start event fire.
 */
using FF.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZGDfi.HUD;
using SyviLia.Photon;
using ZGDfi.Project.Staff;
using NorroRel;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Photon;
using JalriNor.Skeleton;

using ZDataKey = TalmeTro.ZDataKey;



/// <summary>
/// The only field is a constant, so each call works only on what it is given or finds in the loaded
/// scene.
/// </summary>
internal class ZGDfiBuilderLevel : ZScriptGlob<ZGDfiBuilderLevel>
{
    // Methods
    public void BuildGameScene(NorroRel.ZGpConfig gpConfig)
    {
        // Each case only starts a coroutine, so the scene is still being built when this method
        // returns. A mode type with no case here starts nothing, so no scene is built and no error
        // is raised.
        switch (gpConfig.modeType) {
            case NorroRel.ZGpModeType.Ffa: {
                base.StartCoroutine(this.CoBuildGameSceneFfa(gpConfig));
                break;
            }
            case NorroRel.ZGpModeType.Training: {
                base.StartCoroutine(this.CoBuildGameSceneTraining(gpConfig));
                break;
            }
            case NorroRel.ZGpModeType.Challenge: {
                base.StartCoroutine(this.CoBuildGameSceneChallenge(gpConfig));
                break;
            }
            default: {
                break;
            }
        }

        return;
    }

    /// <summary>
    /// Finds the prefab path in the character data under the type's enum id and loads it from
    /// Resources. The path must name a prefab inside a Resources folder, because the overload below
    /// instantiates whatever comes back.
    /// </summary>
    public ZGDfiActor BuildActorBase(NorroRel.ZCharacterType characterType, ZGDfiPlayer player)
    {
        string zstr = ZDataUtility.GetValue<string>(ZDataKey.dataCharacters, characterType.ToEnumId(), ZDataKey.characterPrefab);
        GameObject zgobj = (GameObject)Resources.Load(zstr);
        return this.BuildActorBase(zgobj, characterType, player);
    }

    /// <summary>
    /// The prefab's root must carry a ZGDfiActor component. The clone is named from the prefab and
    /// the player's slot, so prefab "hero" for slot 2 becomes "hero_2". The player must come from
    /// BuildPlayerBase first because its slotIndex is read here.
    /// </summary>
    public ZGDfiActor BuildActorBase(GameObject characterPrefab, NorroRel.ZCharacterType characterType, ZGDfiPlayer player)
    {
        GameObject actorobj = (GameObject)UnityEngine.Object.Instantiate((GameObject)characterPrefab);
        actorobj.name = characterPrefab.name + "_" + player.slotIndex;
        ZGDfiActor actor = actorobj.GetComponent<ZGDfiActor>();
        actor.player = player;
        // Links player and actor in both directions. Later code reaches each one through the
        // other, for example SetupBoostSkillsAndTraits uses actor.typeName and the driver setups
        // use the actor.
        player.actor = actor;
        // Each stat key known for the actor's runtime type gets its base value from the stats
        // section of that character's data, so a subclass with more stats has all of them set.
        IEnumerable<string> statKeys = ZGDfiCacheStat.GetStatKeys(actor.GetType());
        foreach (string strIt in statKeys) {
            float fltv = ZDataUtility.TryGetValue<float>(ZDataKey.dataCharacters, 0, characterType.ToEnumId(), ZDataKey.characterStats, strIt);
            actor.GetStat(strIt).baseValue = fltv;
        }

        return actor;
    }

    /// <summary>
    /// Each of the three parts is optional and skipped when null. Boost and skills are prefab
    /// paths. Every path is turned into a new instance and attached to the actor's aspectImpact, so
    /// listing the same skill twice attaches two separate instances.
    /// </summary>
    public void SetupBoostSkillsAndTraits(ZGDfiActor actor, NorroRel.ZGpConfig.Slot slot)
    {
        if (slot.boost != null) {
            ZGDfiImpactState impactstate1 = this.CreateImpactStateByPath(slot.boost);
            impactstate1.AttachWithOwnage(actor.aspectImpact);
        }
        if (slot.skills != null) {
            IEnumerator<string> enumerator = ((IEnumerable<string>)slot.skills).GetEnumerator();
            while (enumerator.MoveNext()) {
                string itString = enumerator.Current;
                ZGDfiImpactState impactstate2 = this.CreateImpactStateByPath(itString);
                impactstate2.AttachWithOwnage(actor.aspectImpact);
            }
        }
        if (slot.traitData != null) {
            // The trait section is looked up by the actor's typeName, not by the slot's character
            // type. The entries are set on the conductor before AttachTo is called with that
            // section.
            ZSection nzsection1 = ZDataUtility.GetValue<ZSection>(ZDataKey.dataCharacters, actor.typeName, ZDataKey.characterTraits);
            actor.traitConductor.SetupEntries(slot.traitData);
            actor.traitConductor.AttachTo(actor, nzsection1);
        }
    }

    /// <summary>
    /// Offline setup, used in local and pseudonetwork FFA, training and challenge: all permissions
    /// are on and a master strategy is used. The modules go onto the driver the prefab already has;
    /// this driver is not reset first, unlike the player driver.
    /// </summary>
    public void SetupActorLocal(ZGDfiActor outActor, int? motionBlockIndex, bool isAi)
    {
        // Strategy
        ZGDfiActorStrategyPermitions permitions = new ZGDfiActorStrategyPermitions();
        permitions.couldHitOtherActors = true;
        permitions.couldApplyBonus = true;
        permitions.shouldAddRage = true;
        permitions.shouldApplyHit = true;
        permitions.coulHandleBullet = true;
        ZGDfiActorStrategyMaster strategy = new ZGDfiActorStrategyMaster(outActor, permitions);
        outActor.strategy = strategy;
        // Driver
        ZGDfiDriver driver = outActor.GetComponent<ZGDfiDriver>();
        ZGDfiDriverModule[] modules = {
										  new ZGDfiDmActorOpTakeHitLocal(driver, outActor),
										  new ZGDfiDmActorOpDieLocal(driver, outActor),
										  new ZGDfiDmActorRageLocal(driver, outActor),};
        foreach (ZGDfiDriverModule mdlIt in modules) {
            driver.AddModule<ZGDfiDriverModule>(mdlIt);
        }

        // A slot index given here becomes the motion block index. Local FFA slot 1 gets block 1,
        // the training and challenge player gets 0, and bots pass null and get no motion block.
        // Bots get the AI module instead.
        if (motionBlockIndex.HasValue) {
            ZGDfiDmActorOpMotion motionBlock = new ZGDfiDmActorOpMotion(driver, motionBlockIndex.Value);
            driver.AddModule<ZGDfiDmActorOpMotion>(motionBlock);
        }
        if (isAi) {
            ZGDfiDmActorAi ai = new ZGDfiDmActorAi(driver, outActor);
            driver.AddModule<ZGDfiDmActorAi>(ai);
        }
    }

    /// <summary>
    /// Used in network FFA for the one actor that belongs to this client, whether or not this
    /// client is the room master. It keeps the same permissions as local play, always uses motion
    /// block 0 and adds the master modules that handle action, health, rage, impact state, status
    /// and gun.
    /// </summary>
    public void SetupActorMaster(ZGDfiActor outActor, int motionBlockIndex, int slotIndex)
    {
        // Strategy
        ZGDfiActorStrategyPermitions permitions = new ZGDfiActorStrategyPermitions();
        permitions.couldHitOtherActors = true;
        permitions.couldApplyBonus = true;
        permitions.shouldAddRage = true;
        permitions.shouldApplyHit = true;
        permitions.coulHandleBullet = true;
        ZGDfiActorStrategyMaster strategy = new ZGDfiActorStrategyMaster(outActor, permitions);
        outActor.strategy = strategy;
        // Driver
        ZGDfiDriver driver = outActor.GetComponent<ZGDfiDriver>();
        ZGDfiDriverModule[] modules = {
										  new ZGDfiDmActorOpMotion(driver, motionBlockIndex),
										  new ZGDfiDmActorOpTakeHitMaster(driver, outActor),
										  new ZGDfiDmActorOpActionMaster(driver, outActor),
										  new ZGDfiDmActorOpPvdMaster(driver,  outActor),
										  new ZGDfiDmActorOpDieMaster(driver, outActor),
										  new ZGDfiDmActorHealthMaster(driver, outActor),
										  new ZGDfiDmActorRageMaster(driver, outActor),
										  new ZGDfiDmActorImpactStateMaster(driver, outActor),
										  new ZGDfiDmActorStatusMaster(driver, outActor),
										  new ZGDfiDmActorGunMaster(driver, outActor),};
        foreach (ZGDfiDriverModule mdlIt in modules) {
            driver.AddModule<ZGDfiDriverModule>(mdlIt);
        }
    }

    /// <summary>
    /// Used for every other client's actor in network FFA. All permissions are off, the strategy is
    /// a slave strategy, and the slave modules mirror the master set. There is no motion module, so
    /// this actor has no motion block of its own.
    /// </summary>
    public void SetupActorSlave(ZGDfiActor outActor, int slotIndex)
    {
        // Strategy
        ZGDfiActorStrategyPermitions permitions = new ZGDfiActorStrategyPermitions();
        permitions.couldHitOtherActors = false;
        permitions.couldApplyBonus = false;
        permitions.shouldAddRage = false;
        permitions.shouldApplyHit = false;
        permitions.coulHandleBullet = false;
        ZGDfiActorStrategySlave strategy = new ZGDfiActorStrategySlave(outActor, permitions);
        outActor.strategy = strategy;
        // Driver
        ZGDfiDriver driver = outActor.GetComponent<ZGDfiDriver>();
        ZGDfiDriverModule[] modules = {
										  new ZGDfiDmActorOpTakeHitSlave(driver, outActor),
										  new ZGDfiDmActorOpActionSlave(driver, outActor),
										  new ZGDfiDmActorOpPvdSlave(driver, outActor),
										  new ZGDfiDmActorOpDieSlave(driver, outActor),
										  new ZGDfiDmActorHealthSlave(driver, outActor),
										  new ZGDfiDmActorRageSlave(driver, outActor),
										  new ZGDfiDmActorImpactStateSlave(driver, outActor),
										  new ZGDfiDmActorStatusSlave(driver, outActor),
										  new ZGDfiDmActorGunSlave(driver, outActor),};
        foreach (ZGDfiDriverModule mdlIt in modules) {
            driver.AddModule<ZGDfiDriverModule>(mdlIt);
        }
    }

    /// <summary>
    /// Each player lives on a new GameObject named "player", so players can only be told apart by
    /// slotIndex. Bots and training opponents pass a null playerId, and training opponents also
    /// pass a null name.
    /// </summary>
    public ZGDfiPlayer BuildPlayerBase(int slotIndex, NorroRel.ZCharacterType characterType, int rating, int valor, string playerId, string playerName, bool isBoostingXp, int winCountDuringDay)
    {
        GameObject go = new GameObject("player");
        ZGDfiPlayer player = go.AddComponent<ZGDfiPlayer>();
        player.slotIndex = slotIndex;
        player.characterType = characterType;
        player.rating = rating;
        player.valor = valor;
        player.playerId = playerId;
        player.playerName = playerName;
        player.isBoostingXp = isBoostingXp;
        player.winCountDuringDay = winCountDuringDay;
        return player;
    }

    /// <summary>
    /// ResetDriver gives the player a fresh driver first. Ffa and Training share the same local FFA
    /// module, while Challenge gets its own module. Any other mode type leaves the new driver with
    /// no modules.
    /// </summary>
    public void SetupPlayerLocal(ZGDfiPlayer player, NorroRel.ZGpModeType modeType)
    {
        ZGDfiDriver driver = this.ResetDriver(player);
        switch (modeType) {
            case NorroRel.ZGpModeType.Ffa:
            case NorroRel.ZGpModeType.Training: {
                ZGDfiDriverModule module = new ZGDfiDmPlayerLocalFfa(driver);
                driver.AddModule<ZGDfiDriverModule>(module);
                break;
            }
            case NorroRel.ZGpModeType.Challenge: {
                ZGDfiDmPlayerLocalChallenge local = new ZGDfiDmPlayerLocalChallenge(driver);
                driver.AddModule<ZGDfiDmPlayerLocalChallenge>(local);
                break;
            }
        }

    }

    /// <summary>
    /// The master player gets the local FFA module plus the network module. The slave player below
    /// gets only the network module. In the shown code both are called only from network FFA, and
    /// which one is used depends on local slot ownership.
    /// </summary>
    public void SetupPlayerMaster(ZGDfiPlayer player)
    {
        ZGDfiDriver driver = this.ResetDriver(player);
        ZGDfiDriverModule module = new ZGDfiDmPlayerLocalFfa(driver);
        driver.AddModule<ZGDfiDriverModule>(module);
        ZGDfiDriverModule module2 = new ZGDfiDmPlayerNetwork(driver);
        driver.AddModule<ZGDfiDriverModule>(module2);
    }

    public void SetupPlayerSlave(ZGDfiPlayer player)
    {
        ZGDfiDriver driver = this.ResetDriver(player);
        ZGDfiDriverModule module = new ZGDfiDmPlayerNetwork(driver);
        driver.AddModule<ZGDfiDriverModule>(module);
    }

    /// <summary>
    /// Scene objects keep their existing driver, with its modules cleared, and get a new driver
    /// only when they have none. Without the network flag the respawn points keep an empty driver.
    /// FindObjectsOfType returns only active objects, so disabled respawn points are left as they
    /// were.
    /// </summary>
    public void ResetupRespawnPoints(bool isNetwork)
    {
        ZGDfiRespawnPoint[] point1 =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiRespawnPoint)) as ZGDfiRespawnPoint[];
        for (int i = 0; i < point1.Length; i++) {
            ZGDfiRespawnPoint point = point1[i];
            ZGDfiDriver driver = point.GetComponent<ZGDfiDriver>();
            if (driver == null) {
                driver = point.gameObject.AddComponent<ZGDfiDriver>();
            } else {
                driver.RemoveAllModules();
            }
            if (isNetwork) {
                ZGDfiDmRespawnPointNetwork module = new ZGDfiDmRespawnPointNetwork(driver);
                driver.AddModule<ZGDfiDmRespawnPointNetwork>(module);
            }
        }
    }

    /// <summary>
    /// Every active platform ends up with exactly the local platform module as the only module its
    /// driver receives here.
    /// </summary>
    public void ResetupPlatformsLocal()
    {
        ZGDfiPlatform[] platform1 =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiPlatform)) as ZGDfiPlatform[];
        for (int i = 0; i < platform1.Length; i++) {
            ZGDfiPlatform platform = platform1[i];
            ZGDfiDriver driver = platform.GetComponent<ZGDfiDriver>();
            if (driver == null) {
                driver = platform.gameObject.AddComponent<ZGDfiDriver>();
            } else {
                driver.RemoveAllModules();
            }
            ZGDfiDmPlatformLocal module = new ZGDfiDmPlatformLocal(driver, platform);
            driver.AddModule<ZGDfiDmPlatformLocal>(module);
        }
    }

    /// <summary>
    /// Platforms are split by room master status, not by actor ownership. Only the room master's
    /// client gets the master platform module, and every other client gets the slave module.
    /// </summary>
    public void ResetupPlatformsNetwork(bool isRoomMaster)
    {
        ZGDfiPlatform[] platform1 =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiPlatform)) as ZGDfiPlatform[];
        for (int i = 0; i < platform1.Length; i++) {
            ZGDfiPlatform platform = platform1[i];
            ZGDfiDriver driver = platform.GetComponent<ZGDfiDriver>();
            if (driver == null) {
                driver = platform.gameObject.AddComponent<ZGDfiDriver>();
            } else {
                driver.RemoveAllModules();
            }
            if (isRoomMaster) {
                ZGDfiDmPlatformMaster master = new ZGDfiDmPlatformMaster(driver, platform);
                driver.AddModule<ZGDfiDmPlatformMaster>(master);
            } else {
                ZGDfiDmPlatformSlave slave = new ZGDfiDmPlatformSlave(driver, platform);
                driver.AddModule<ZGDfiDmPlatformSlave>(slave);
            }
        }
    }

    /// <summary>
    /// Zeroes the base weights of the "xp" and "chest" entries, which takes those bonus kinds out
    /// of local play's weighting. Each portal must already have a driver and both entries, because
    /// a missing one is used without a check.
    /// </summary>
    public void ResetupBonusPortalsLocal(bool couldAutogenerate)
    {
        ZGDfiBonusPortal[] localPortals =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiBonusPortal)) as ZGDfiBonusPortal[];
        for (int i = 0; i < localPortals.Length; i++) {
            ZGDfiBonusPortal localPortal = localPortals[i];
            localPortal.weightBlock.GetEntry("xp").factor.baseValue = 0f;
            localPortal.weightBlock.GetEntry("chest").factor.baseValue = 0f;
            ZGDfiDriver driver = localPortal.GetComponent<ZGDfiDriver>();
            driver.RemoveAllModules();
            ZGDfiDmBonusLocal local = new ZGDfiDmBonusLocal(driver, couldAutogenerate);
            driver.AddModule<ZGDfiDmBonusLocal>(local);
        }
    }

    /// <summary>
    /// Weights are left unchanged here. The room master's client gets the master bonus module and
    /// every other client gets the slave module.
    /// </summary>
    public void ResetupBonusPortalsNetwork(bool isRoomMaster)
    {
        ZGDfiBonusPortal[] localPortals =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiBonusPortal)) as ZGDfiBonusPortal[];
        for (int i = 0; i < localPortals.Length; i++) {
            ZGDfiBonusPortal localPortal = localPortals[i];
            ZGDfiDriver driver = localPortal.GetComponent<ZGDfiDriver>();
            driver.RemoveAllModules();
            if (isRoomMaster) {
                ZGDfiDmBonusMaster master = new ZGDfiDmBonusMaster(driver, true);
                driver.AddModule<ZGDfiDmBonusMaster>(master);
            } else {
                ZGDfiDmBonusSlave slave = new ZGDfiDmBonusSlave(driver);
                driver.AddModule<ZGDfiDmBonusSlave>(slave);
            }
        }
    }

    /// <summary>
    /// Same as the local version except that the "xp" and "chest" weights keep their configured
    /// values, so bot matches can still give those bonuses.
    /// </summary>
    public void ResetupBonusPortalsPseudonetwork(bool couldAutogenerate)
    {
        ZGDfiBonusPortal[] localPortals =
        UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiBonusPortal)) as ZGDfiBonusPortal[];
        for (int i = 0; i < localPortals.Length; i++) {
            ZGDfiBonusPortal localPortal = localPortals[i];
            ZGDfiDriver driver = localPortal.GetComponent<ZGDfiDriver>();
            driver.RemoveAllModules();
            ZGDfiDmBonusLocal local = new ZGDfiDmBonusLocal(driver, couldAutogenerate);
            driver.AddModule<ZGDfiDmBonusLocal>(local);
        }
    }

    private IEnumerator CoBuildGameSceneFfa(NorroRel.ZGpConfig gpConfig)
    {
        NorroRel.ZGpConfig.FfaDef ffaDef = (NorroRel.ZGpConfig.FfaDef)gpConfig.modeDef;
        string arenaName = NorroRel.ZGpArenaNumAux.ToName(ffaDef.arenaNum);
        // The arena is loaded additively, so the gameplay objects queried below come from that
        // arena. They can only be used once the load operation has finished.
        AsyncOperation asyncOperationLoad = Application.LoadLevelAdditiveAsync(arenaName);
        yield return asyncOperationLoad;
        yield return asyncOperationLoad;
        // The controller and its Gpo and Camera modules are expected to exist already in the
        // loaded arena. The staff, timer and FFA modules are added now, and the FFA module becomes
        // the end-of-game context producer.
        ZGDfiGpController gpController = ZScriptController<ZGDfiGpController>.Find();
        gpController.gpConfig = gpConfig;
        ZGDfiGpModuleGpo moduleGpo = gpController.GetModule<ZGDfiGpModuleGpo>();
        ZGDfiGpModuleCamera moduleCamera = gpController.GetModule<ZGDfiGpModuleCamera>();
        ZGDfiGpModuleStaff moduleStaff = gpController.AddModule<ZGDfiGpModuleStaff>();
        ZGDfiGpModuleTimer moduleTimer = gpController.AddModule<ZGDfiGpModuleTimer>();
        ZGDfiGpModuleFfa moduleFfa = gpController.AddModule<ZGDfiGpModuleFfa>();
        gpController.SetEgContextProducer(moduleFfa);
        moduleFfa.Setup(ffaDef.arenaNum, ffaDef.matchDuration);
        // A match duration of zero or less adds no timer end condition, so a timer alone never
        // ends such a match.
        if (ffaDef.matchDuration > 0f) {
            ZGDfiEgConditionTimer egConditionTimer = new ZGDfiEgConditionTimer(ffaDef.matchDuration);
            gpController.AddEgCondition<ZGDfiEgConditionTimer>(egConditionTimer);
        }
        // Removes the arena's placeholder actors. The loop goes over a copy of the actor
        // collection. Destroy takes effect only at the end of the frame, so these objects still
        // exist during the rest of this step.
        IList<ZGDfiActor> existingActors = new List<ZGDfiActor>(moduleGpo.actors.all);
        foreach (ZGDfiActor aIt in existingActors) {
            UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)aIt).gameObject);
        }

        // Spawn points are used in sorted order, one per actor, through a single enumerator shared
        // by the human and bot loops. MoveNext is not checked, so the scene needs at least as many
        // spawn points as the actors placed.
        IList<ZGDfiSpawnPoint> spawnPoints = GetSpawnPointsOrdered(moduleGpo);
        IEnumerator<ZGDfiSpawnPoint> enSpawnPoint = ((IEnumerable<ZGDfiSpawnPoint>)spawnPoints).GetEnumerator();
        Transform cameraTarget = null;
        // Local medium: the local module handles the end of the game, and every configured slot
        // gets an offline player and actor with a motion block equal to its slot index. The camera
        // follows the first slot in dictionary order.
        if ((int)gpConfig.mediumType == (int)NorroRel.ZMediumType.Local) {
            ZGDfiGpModuleLocal moduleLocal = gpController.AddModule<ZGDfiGpModuleLocal>();
            gpController.AddEgHandler<ZGDfiGpModuleLocal>(moduleLocal);
            foreach (KeyValuePair<int, NorroRel.ZGpConfig.Slot> pIt in ffaDef.slots) {
                int itSlotIndex = pIt.Key;
                NorroRel.ZGpConfig.Slot itSlot = pIt.Value;
                ZGDfiPlayer itPlayer = BuildPlayerBase(itSlotIndex, itSlot.characterType, itSlot.rating, itSlot.valor,
                    itSlot.playerId, itSlot.playerName, itSlot.isBoostingXp, itSlot.winCountDuringDay);
                SetupPlayerLocal(itPlayer, NorroRel.ZGpModeType.Ffa);
                ZGDfiActor itActor = BuildActorBase(itSlot.characterType, itPlayer);
                SetupActorLocal(itActor, itSlotIndex, false);
                SetupBoostSkillsAndTraits(itActor, itSlot);
                moduleStaff.ConnectPlayer(itPlayer);
                // Unity's overloaded equality is used, so a target that is null or destroyed both
                // count as unset. Only the first slot's actor becomes the camera target.
                if ((UnityEngine.Object)cameraTarget == (UnityEngine.Object)null) {
                    cameraTarget = ((UnityEngine.Component)itActor).transform;
                }
                ((IEnumerator)enSpawnPoint).MoveNext();
                ((UnityEngine.Component)itActor).transform.position =
                ((UnityEngine.Component)enSpawnPoint.Current).transform.position;
            }
            // In local play the local slots come straight from the config, so several slots can be
            // local at once, for example players sharing one device.
            moduleStaff.localSlotIndexes = ffaDef.localSlotIndexes;
            ResetupPlatformsLocal();
            ResetupBonusPortalsLocal(true);
        } else if (gpConfig.mediumType == NorroRel.ZMediumType.Network) {
            // Room master status is decided by comparing client numbers. First throws
            // InvalidOperationException if no player entry has this client's number, which ends
            // the coroutine before any actor is built.
            NorroRel.ZGpConfig.NetworkDef networkDef = gpConfig.mediumDef as NorroRel.ZGpConfig.NetworkDef;
            bool isRoomMaster = networkDef.roomMasterNr == networkDef.localClientNr;
            ZGDfiGpModuleNetwork moduleNetwork = gpController.AddModule<ZGDfiGpModuleNetwork>();
            moduleNetwork.Setup(networkDef);
            gpController.AddEgHandler<ZGDfiGpModuleNetwork>(moduleNetwork);
            ZGDfiActor localActor = null;
            KeyValuePair<int, ZPhotonPlayerInfo> localPlayerInfo = networkDef.dictPlayersInfo.First(x => x.Value.slotMasterNr == networkDef.localClientNr);
            int localSlotIndex = localPlayerInfo.Key;
            // The FFA definition is rebuilt from network player info: each slot is replaced by one
            // made from that player's info, and the local slot list will hold only this client's
            // slot.
            ffaDef.localSlotIndexes.Clear();
            foreach (KeyValuePair<int, ZPhotonPlayerInfo> pIt in networkDef.dictPlayersInfo) {
                int itSlotIndex = pIt.Key;
                NorroRel.ZGpConfig.Slot itSlot = pIt.Value.CreateSlot();
                ffaDef.SetSlot(itSlotIndex, itSlot);
                ZGDfiPlayer player = BuildPlayerBase(itSlotIndex, itSlot.characterType, itSlot.rating, itSlot.valor,
                    itSlot.playerId, itSlot.playerName, itSlot.isBoostingXp, itSlot.winCountDuringDay);
                ZGDfiActor itActor = BuildActorBase(itSlot.characterType, player);
                ((IEnumerator)enSpawnPoint).MoveNext();
                ((UnityEngine.Component)itActor).transform.position =
                ((UnityEngine.Component)enSpawnPoint.Current).transform.position;
                // Actor ownership follows the slot, not room master status. This client runs its
                // own actor and player as master and mirrors every other one as slave, even when
                // it is the room master.
                if (localSlotIndex == itSlotIndex) {
                    ffaDef.localSlotIndexes.Add(localSlotIndex);
                    SetupActorMaster(itActor, 0, itActor.slotIndex);
                    localActor = itActor;
                    SetupPlayerMaster(player);
                } else {
                    SetupActorSlave(itActor, itActor.slotIndex);
                    SetupPlayerSlave(player);
                }
                // Boosts, skills and traits are attached after the master or slave setup, so the
                // attached impact states meet the driver modules already installed.
                SetupBoostSkillsAndTraits(itActor, itSlot);
                moduleStaff.ConnectPlayer(player);
            }

            moduleStaff.localSlotIndexes = new int[] { localSlotIndex };
            // Assumes the local slot was found in the loop above, because the camera target is
            // read from the local actor with no null check.
            cameraTarget = ((UnityEngine.Component)localActor).transform;
            ResetupPlatformsNetwork(isRoomMaster);
            ResetupBonusPortalsNetwork(isRoomMaster);
            ResetupRespawnPoints(true);
            // Waits, one frame at a time, until the room synchronization job reports it has been
            // fetched, so the HUD and match start come only after that point. The numeric timing
            // arguments are passed through unchanged.
            ZIPhotonJob jobSynchronize = new ZPhotonExJobRoomSynchronize(networkDef.roomClientNrs, networkDef.localClientNr, networkDef.roomMasterNr, 20.5f, 20f, 3f);
            jobSynchronize.Begin();
            while (!jobSynchronize.isFetched) {
                yield return null;
            }
        } else if (gpConfig.mediumType == NorroRel.ZMediumType.PseudoNetwork) {
            NorroRel.ZGpConfig.PseudonetworkDefs pseudoDef = (NorroRel.ZGpConfig.PseudonetworkDefs)gpConfig.mediumDef;
            ZGDfiGpModuleLocal moduleLocal = gpController.AddModule<ZGDfiGpModuleLocal>();
            gpController.AddEgHandler<ZGDfiGpModuleLocal>(moduleLocal);
            foreach (KeyValuePair<int, NorroRel.ZGpConfig.Slot> pIt in ffaDef.slots) {
                int itSlotIndex = pIt.Key;
                NorroRel.ZGpConfig.Slot itSlot = pIt.Value;
                ZGDfiPlayer itPlayer = BuildPlayerBase(itSlotIndex, itSlot.characterType, itSlot.rating, itSlot.valor,
                    itSlot.playerId, itSlot.playerName, itSlot.isBoostingXp, itSlot.winCountDuringDay);
                SetupPlayerLocal(itPlayer, NorroRel.ZGpModeType.Ffa);
                ZGDfiActor itActor = BuildActorBase(itSlot.characterType, itPlayer);
                SetupActorLocal(itActor, itSlotIndex, false);
                SetupBoostSkillsAndTraits(itActor, itSlot);
                moduleStaff.ConnectPlayer(itPlayer);
                if ((UnityEngine.Object)cameraTarget == (UnityEngine.Object)null) {
                    cameraTarget = ((UnityEngine.Component)itActor).transform;
                }
                ((IEnumerator)enSpawnPoint).MoveNext();
                ((UnityEngine.Component)itActor).transform.position = ((UnityEngine.Component)enSpawnPoint.Current).transform.position;
            }
            // Bot ratings are based on the player in slot 0, so slot 0 must have been connected
            // above.
            ZGDfiPlayer humanPlayer = moduleStaff.GetPlayer(0);
            for (int iIt = 0; iIt < pseudoDef.aiBotsCount; iIt++) {
                int itSlotIndex = iIt + ffaDef.slots.Count;
                NorroRel.ZCharacterType itCharacterType = ZGDfiLeagueBotNameBuilder.GetRandomCharacterType(new NorroRel.ZCharacterType[0]);
                // Random.Range on ints excludes the upper bound, so the +1 makes the range
                // inclusive. A human rating of 1500 gives bots 1400 to 1600, and a rating of 50
                // gives 0 to 150 because of the clamp. Valor lies between 0 and 2000 inclusive.
                int itRating = UnityEngine.Random.Range(Math.Max(humanPlayer.rating - 100, 0), humanPlayer.rating + 100 + 1);
                int itValor = UnityEngine.Random.Range(0, 2001);
                string itName = ZGDfiLeagueBotNameBuilder.GetNameRandom();
                ZGDfiPlayer itPlayer = BuildPlayerBase(itSlotIndex, itCharacterType, itRating, itValor, null, itName, false, 0);
                SetupPlayerLocal(itPlayer, NorroRel.ZGpModeType.Ffa);
                ZGDfiActor itActor = BuildActorBase(itCharacterType, itPlayer);
                // Bots get no boosts, skills or traits, no motion block and the AI module. They
                // still take the next spawn point in order after the human players.
                SetupActorLocal(itActor, null, true);
                moduleStaff.ConnectPlayer(itPlayer);
                ((IEnumerator)enSpawnPoint).MoveNext();
                ((UnityEngine.Component)itActor).transform.position =
                    ((UnityEngine.Component)enSpawnPoint.Current).transform.position;
            }
            moduleStaff.localSlotIndexes = ffaDef.localSlotIndexes;
            ResetupPlatformsLocal();
            ResetupBonusPortalsPseudonetwork(true);
        }

        // Runs for every medium. If the medium matched no branch above, no actors are built and
        // the camera target stays null. The five HUD controllers are cloned from the conductor's
        // prefabs and registered with it.
        gpController.AddModule<ZGDfiGpModuleMatchStartDelay>();
        ZGDfiHudConductor hudConductor = ZGDfiHudConductor.Find();
        ZGDfiHudIndicatorController indicatorController =
           UnityEngine.Object.Instantiate((UnityEngine.Object)hudConductor.context.prefabIndicatorController) as ZGDfiHudIndicatorController;
        hudConductor.AddModule(((UnityEngine.Component)indicatorController).gameObject);
        ZGDfiHudMessageController messageController =
           UnityEngine.Object.Instantiate((UnityEngine.Object)hudConductor.context.prefabMessageController) as ZGDfiHudMessageController;
        hudConductor.AddModule(((UnityEngine.Component)messageController).gameObject);
        ZGDfiHudPlayerController playerController =
           UnityEngine.Object.Instantiate((UnityEngine.Object)hudConductor.context.prefabPlayerController) as ZGDfiHudPlayerController;
        hudConductor.AddModule(((UnityEngine.Component)playerController).gameObject);
        ZGDfiHudTimerController timerController =
           UnityEngine.Object.Instantiate((UnityEngine.Object)hudConductor.context.prefabTimerController) as ZGDfiHudTimerController;
        hudConductor.AddModule(((UnityEngine.Component)timerController).gameObject);
        ZGDfiHudCursorController cursorController =
           UnityEngine.Object.Instantiate((UnityEngine.Object)hudConductor.context.prefabCursorController) as ZGDfiHudCursorController;
        hudConductor.AddModule(((UnityEngine.Component)cursorController).gameObject);
        // Two frame waits come before the camera is chosen, giving the objects created above time
        // to start.
        yield return null;
        yield return null;

        // The camera follows all actors at once in local Ouya play or on a Shield connected by
        // HDMI. Otherwise it follows the single target chosen above: the first local slot, or this
        // client's actor in network play.
        bool isSchieldWithHdmi = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsShield() 
            && ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsHdmiConnected();
        bool isOuyaLocal = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()
            && gpConfig.mediumType == NorroRel.ZMediumType.Local;
        bool shouldFollowMultiple = isOuyaLocal || isSchieldWithHdmi;
        if (shouldFollowMultiple) {
            moduleCamera.gpCamera.SwitchToFollowMultiple(moduleGpo.actors.ToArray());
        } else {
            moduleCamera.gpCamera.SwitchToFollowTarget(cameraTarget);
        }

        // The camera rig must have a child named "camera_main" with an AudioSource, because
        // neither is checked before the background sound is enabled.
        Transform trMainCamera = moduleCamera.gpCamera.transform.FindChild("camera_main");
        AudioSource soundBackground = trMainCamera.GetComponent<AudioSource>();
        soundBackground.enabled = true;

        // Begin is called only after every module, end condition, actor and HUD piece is in place,
        // and the match-start event fires last with the same config.
        gpController.Begin();
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart.Invoke(gpConfig);
    }

    /// <summary>
    /// Training uses a fixed scene and only the staff and local modules. It adds no timer, end
    /// conditions, context producer, end-of-game handler or start delay, so nothing shown here ends
    /// a training match.
    /// </summary>
    private IEnumerator CoBuildGameSceneTraining(NorroRel.ZGpConfig gpConfig)
    {
        NorroRel.ZGpConfig.TrainingDef modeDef = (NorroRel.ZGpConfig.TrainingDef)gpConfig.modeDef;
        string arenaName = "scene_training";
        AsyncOperation asyncOperationLoad = Application.LoadLevelAdditiveAsync(arenaName);
        yield return asyncOperationLoad;
        yield return asyncOperationLoad;
        ZGDfiGpController gpController = ZScriptController<ZGDfiGpController>.Find();
        gpController.gpConfig = gpConfig;
        ZGDfiGpModuleGpo moduleGpo = gpController.GetModule<ZGDfiGpModuleGpo>();
        ZGDfiGpModuleCamera moduleCamera = gpController.GetModule<ZGDfiGpModuleCamera>();
        ZGDfiGpModuleStaff moduleStaff = gpController.AddModule<ZGDfiGpModuleStaff>();
        gpController.AddModule<ZGDfiGpModuleLocal>();
        // LocalActor/Player
        int localSlotIndex = 0;
        NorroRel.ZGpConfig.Slot localSlot = modeDef.localSlot;
        ZGDfiPlayer localPlayer = BuildPlayerBase(localSlotIndex, localSlot.characterType, localSlot.rating, localSlot.valor,
            localSlot.playerId, localSlot.playerName, localSlot.isBoostingXp, localSlot.winCountDuringDay);
        SetupPlayerLocal(localPlayer, NorroRel.ZGpModeType.Training);
        // The arena's first actor is a placeholder for the human. Its forced respawn point and
        // position are saved, and the new actor takes them over. The arena must contain at least
        // one actor, or First throws.
        ZGDfiActor replaceActor = moduleGpo.actors.all.First<ZGDfiActor>();
        ZGDfiRespawnPoint localActorRespawnPoint = replaceActor.forceRespawn;
        Vector3 localActorPosition = replaceActor.transform.position;
        UnityEngine.Object.Destroy(replaceActor.gameObject);
        replaceActor = null;
        // One frame passes so the deferred Destroy completes before the player's actor is built
        // and the remaining arena actors are collected.
        yield return null;
        ZGDfiActor localActor = BuildActorBase(modeDef.localSlot.characterType, localPlayer);
        SetupActorLocal(localActor, 0, false);
        SetupBoostSkillsAndTraits(localActor, modeDef.localSlot);
        localActor.forceRespawn = localActorRespawnPoint;
        localActor.transform.position = localActorPosition;
        moduleStaff.ConnectPlayer(localPlayer);
        moduleStaff.localSlotIndexes = new int[] { localSlotIndex };
        // OtherActors/Ai
        IList<ZGDfiActor> existingActors = new List<ZGDfiActor>(moduleGpo.actors.all);
        int curSlotIndex = 1;
        foreach (ZGDfiActor aIt in existingActors) {
            ZGDfiPlayer itPlayer = this.BuildPlayerBase(curSlotIndex, aIt.type, 0, 0, null, null, false, 0);
            this.SetupPlayerLocal(itPlayer, NorroRel.ZGpModeType.Training);
            itPlayer.actor = aIt;
            aIt.player = itPlayer;
            this.SetupActorLocal(aIt, null, true);
            moduleStaff.ConnectPlayer(itPlayer);
            curSlotIndex++;
            // These actors came from the scene rather than BuildActorBase, so their base stats are
            // set here from the character data by each actor's own type.
            IEnumerable<string> statKeys = ZGDfiCacheStat.GetStatKeys(((object)aIt).GetType());
            foreach (string sIt in statKeys) {
                float itStatValue = ZDataUtility.TryGetValue<float>(TalmeTro.ZDataKey.dataCharacters, 0f, aIt.type.ToEnumId(),
                    new string[]{TalmeTro.ZDataKey.characterStats, sIt});
                aIt.GetStat(sIt).baseValue = itStatValue;
            }
        }
        moduleCamera.gpCamera.SwitchToFollowTarget(((UnityEngine.Component)localActor).transform);
        ResetupPlatformsLocal();
        // Training registers only the indicator, message and cursor HUD controllers. It has no
        // player or timer controller, which matches the missing timer module.
        ZGDfiHudConductor hudConductor = ZGDfiHudConductor.Find();
        ZGDfiHudIndicatorController indicatorController =
            (ZGDfiHudIndicatorController)UnityEngine.Object.Instantiate(hudConductor.context.prefabIndicatorController);
        hudConductor.AddModule(indicatorController.gameObject);
        ZGDfiHudMessageController messageController =
            (ZGDfiHudMessageController)UnityEngine.Object.Instantiate(hudConductor.context.prefabMessageController);
        hudConductor.AddModule(messageController.gameObject);
        ZGDfiHudCursorController cursorController =
            (ZGDfiHudCursorController)UnityEngine.Object.Instantiate(hudConductor.context.prefabCursorController);
        hudConductor.AddModule(cursorController.gameObject);

        Transform trMainCamera = moduleCamera.gpCamera.transform.FindChild("camera_main");
        AudioSource soundBackground = trMainCamera.GetComponent<AudioSource>();
        soundBackground.enabled = true;

        gpController.Begin();
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart.Invoke(gpConfig);
    }

    /// <summary>
    /// Challenge adds the timer, local and challenge modules, with the challenge module as context
    /// producer. The match ends either on an actor death or after the fixed challenge duration,
    /// whichever condition fires first.
    /// </summary>
    private IEnumerator CoBuildGameSceneChallenge(NorroRel.ZGpConfig gpConfig)
    {
        NorroRel.ZGpConfig.ChallengeDef modeDef = (NorroRel.ZGpConfig.ChallengeDef)gpConfig.modeDef;
        string arenaName = "scene_challenge";
        AsyncOperation asyncOperationLoad = Application.LoadLevelAdditiveAsync(arenaName);
        yield return asyncOperationLoad;
        yield return asyncOperationLoad;
        ZGDfiGpController gpController = ZScriptController<ZGDfiGpController>.Find();
        gpController.gpConfig = gpConfig;
        ZGDfiGpModuleGpo moduleGpo = gpController.GetModule<ZGDfiGpModuleGpo>();
        ZGDfiGpModuleCamera moduleCamera = gpController.GetModule<ZGDfiGpModuleCamera>();
        ZGDfiGpModuleStaff moduleStaff = gpController.AddModule<ZGDfiGpModuleStaff>();
        gpController.AddModule<ZGDfiGpModuleTimer>();
        ZGDfiGpModuleLocal moduleLocal = gpController.AddModule<ZGDfiGpModuleLocal>();
        gpController.AddEgHandler<ZGDfiGpModuleLocal>(moduleLocal);
        ZGDfiGpModuleChallenge moduleChallenge = gpController.AddModule<ZGDfiGpModuleChallenge>();
        gpController.SetEgContextProducer(moduleChallenge);
        // EG Timer
        ZGDfiEgConditionActorDie egcDie = new ZGDfiEgConditionActorDie();
        gpController.AddEgCondition<ZGDfiEgConditionActorDie>(egcDie);
        ZGDfiEgConditionTimer egcTimer = new ZGDfiEgConditionTimer(TalmeTro.ZConst.challengeMatchDuration);
        gpController.AddEgCondition<ZGDfiEgConditionTimer>(egcTimer);
        // Clear Actors
        ZGDfiActor firstActor = moduleGpo.actors.all.First();
        // Only the first actor's position is kept, as a Vector2. Assigning it back to the
        // transform later sets z to 0.
        Vector2 localActorPosition = firstActor.transform.position;
        firstActor = null;
        // All arena actors are removed, then one frame passes so the Destroy calls complete before
        // the single player actor is created at the saved spot.
        foreach (ZGDfiActor aIt in moduleGpo.actors.all) {
            UnityEngine.Object.Destroy(((Component)aIt).gameObject);
        }

        yield return null;
        // LocalActor/Player
        int localSlotIndex = 0;
        NorroRel.ZGpConfig.Slot localSlot = modeDef.localSlot;
        ZGDfiPlayer localPlayer = BuildPlayerBase(localSlotIndex, localSlot.characterType, localSlot.rating, localSlot.valor,
            localSlot.playerId, localSlot.playerName, localSlot.isBoostingXp, localSlot.winCountDuringDay);
        SetupPlayerLocal(localPlayer, NorroRel.ZGpModeType.Challenge);
        // The one human actor uses slot 0 and motion block 0, and the camera follows it. There are
        // no bots in this mode.
        ZGDfiActor localActor = BuildActorBase(modeDef.localSlot.characterType, localPlayer);
        SetupActorLocal(localActor, 0, false);
        SetupBoostSkillsAndTraits(localActor, modeDef.localSlot);
        localActor.transform.position = localActorPosition;
        moduleStaff.ConnectPlayer(localPlayer);
        moduleStaff.localSlotIndexes = new int[] { localSlotIndex };
        moduleCamera.gpCamera.SwitchToFollowTarget(((Component)localActor).transform);
        ResetupPlatformsLocal();
        // The match start delay and all five HUD controllers are added, as in FFA and unlike
        // training.
        gpController.AddModule<ZGDfiGpModuleMatchStartDelay>();
        ZGDfiHudConductor hudConductor = ZGDfiHudConductor.Find();
        ZGDfiHudIndicatorController indicatorController =
            (ZGDfiHudIndicatorController)UnityEngine.Object.Instantiate(hudConductor.context.prefabIndicatorController);
        hudConductor.AddModule(indicatorController.gameObject);
        ZGDfiHudMessageController messageController =
            (ZGDfiHudMessageController)UnityEngine.Object.Instantiate(hudConductor.context.prefabMessageController);
        hudConductor.AddModule(messageController.gameObject);
        ZGDfiHudCursorController cursorController =
            (ZGDfiHudCursorController)UnityEngine.Object.Instantiate(hudConductor.context.prefabCursorController);
        hudConductor.AddModule(cursorController.gameObject);
        ZGDfiHudPlayerController playerController =
            (ZGDfiHudPlayerController)UnityEngine.Object.Instantiate(hudConductor.context.prefabPlayerController);
        hudConductor.AddModule(playerController.gameObject);
        ZGDfiHudTimerController timerController =
            (ZGDfiHudTimerController)UnityEngine.Object.Instantiate(hudConductor.context.prefabTimerController);
        hudConductor.AddModule(timerController.gameObject);

        Transform trMainCamera = moduleCamera.gpCamera.transform.FindChild("camera_main");
        AudioSource soundBackground = trMainCamera.GetComponent<AudioSource>();
        soundBackground.enabled = true;

        gpController.Begin();
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart.Invoke(gpConfig);
    }

    /// <summary>
    /// OrderBy is a stable sort, so sorting by x and then sorting that result by y gives points
    /// ordered by y with ties kept in x order. For example, (5,0), (1,2) and (3,0) come out as
    /// (3,0), (5,0), (1,2).
    /// </summary>
    private static IList<ZGDfiSpawnPoint> GetSpawnPointsOrdered(ZGDfiGpModuleGpo moduleGpo)
    {
        IList<ZGDfiSpawnPoint> lsSps = moduleGpo.spawnPoints.all.ToList();
        IOrderedEnumerable<ZGDfiSpawnPoint> oSpsX = from x in lsSps orderby x.transform.position.x select x;
        List<ZGDfiSpawnPoint> lsSpsOrdered = (from y in oSpsX orderby y.transform.position.y select y).ToList();
        return lsSpsOrdered;
    }

    /// <summary>
    /// The path is relative to a Resources folder. The result is the ZGDfiImpactState on the new
    /// instance's root, and it is null if the prefab has none.
    /// </summary>
    private ZGDfiImpactState CreateImpactStateByPath(string impactPath)
    {
        GameObject instanceT = (GameObject)UnityEngine.Resources.Load(impactPath);
        GameObject impactstateGameObject =
           (GameObject)UnityEngine.Object.Instantiate((GameObject)instanceT);
        ZGDfiImpactState impactstate = impactstateGameObject.GetComponent<ZGDfiImpactState>();
        return impactstate;
    }

    /// <summary>
    /// Players always get a new driver component rather than a cleared one. Destroy is deferred to
    /// the end of the frame, so the old driver exists beside the new one until then. Callers must
    /// add modules only to the returned driver.
    /// </summary>
    private ZGDfiDriver ResetDriver(MonoBehaviour script)
    {
        ZGDfiDriver driver = script.GetComponent<ZGDfiDriver>();
        if ((UnityEngine.Object)driver != (UnityEngine.Object)null) {
            UnityEngine.Object.Destroy(driver);
        }

        driver = script.gameObject.AddComponent<ZGDfiDriver>();
        return driver;
    }
    // Fields
    private const int curGamerGradeDev = 0;
}

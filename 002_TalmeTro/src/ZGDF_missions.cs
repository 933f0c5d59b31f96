/*
 * Mission counters that tally what the local player does during matches and report it to a mission
 * mode. Each class subscribes to `ZGDfiEventDispatcher.sharedInstance` events in `DoBegin` and
 * removes the same handlers in `DoEnd`. The classes built on `ZGDfiMissionCounterGpBase` count
 * only while `isActive` and not `isLocked`, gate activation on the match config through
 * `ShouldActivate`, and at match end hand `GetCounterDelta` of their tally to
 * `missionMode.TakeCounter` before calling `Deactivate`. The classes built on
 * `ZGDfiMissionCounterBase` have no active state: they report either a per-match value computed
 * from the end-of-match context or a fixed 1 on a single event.
 */
using System.Collections.Generic;
using UnityEngine;

// KILL
internal class ZGDfiMissionCounterKillCharacterAir : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// Kills the local player made while not yet landed, summed over the current activation and
    /// reported at match end.
    /// </summary>
    private int _characterKillCount;
    
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterAir(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        // `RegisterMatchStart` here is paired with `UnregisterMatchStart` in `DoEnd`, and every
        // `+=` below has a matching `-=` there, so a counter that is ended stops receiving events
        // and is not subscribed twice if begun again.
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    /// <summary>
    /// Mirrors `DoBegin` exactly; a handler left attached would keep changing the tally after the
    /// counter ends.
    /// </summary>
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }
    
    /// <summary>
    /// Clears only the kill tally; no other state is kept.
    /// </summary>
    protected override void Reset()
    {
        _characterKillCount = 0;
    }
    
    /// <summary>
    /// Both conditions must hold: the match's medium type must be in the configured list and the
    /// mode must be free-for-all. An empty `mediumTypes` list therefore never activates.
    /// </summary>
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    /// <summary>
    /// Returns early when locked. Otherwise it reports only if active, then `Deactivate` turns
    /// `isActive` off so later match-end events are ignored until the counter is active again.
    /// </summary>
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    /// <summary>
    /// A kill counts only if a killer actor exists, the killer belongs to the local player and the
    /// killer's `isLanded` is false at the moment of death. All other deaths leave the tally
    /// unchanged.
    /// </summary>
    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            // The null check comes first so deaths without a killer actor never reach
            // `actorKiller.player`.
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                var characterTypeVictim = actorVictim.player.characterType;
                // check if actorKiller is in the air - that means he didn't land yet
                if (!actorKiller.isLanded)
                {
                    _characterKillCount += 1;
                }
            }
        }
    }
}

/// <summary>
/// Counts kills by the local player whose death event carries `byDeathZone` set, reported at match
/// end like the other kill counters.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterArenaDrop : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// Tally of qualifying death-zone kills for the current activation.
    /// </summary>
    private int _characterKillArenaDropCount;

    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterArenaDrop(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }
    
    protected override void Reset()
    {
        _characterKillArenaDropCount = 0;
    }
    
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillArenaDropCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            // All three conditions must hold. The death-zone flag is taken as delivered by the die
            // event; nothing here checks where the victim was.
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player) && byDeathZone)
            {
                _characterKillArenaDropCount += 1;
            }
        }
    }    
}

/// <summary>
/// Counts local-player kills where the last hit the victim took was of the impact type given to the
/// constructor. Hits are tracked per victim slot through the take-hit event.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterAttackCustom : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// Impact type a victim's last recorded hit must match for its death to count; fixed for the
    /// counter's lifetime.
    /// </summary>
    private readonly ZGDfiImpactHit.Type _impactHitType;
    /// <summary>
    /// Maps a victim's `slotIndex` to the type of the most recent hit it took. It holds at most one
    /// entry per slot.
    /// </summary>
    private readonly Dictionary<int, ZGDfiImpactHit.Type> _characterHit = new();
    
    /// <summary>
    /// Qualifying kills for the current activation.
    /// </summary>
    private int _characterKillCount;

    //==============================    
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterAttackCustom(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes,
        ZGDfiImpactHit.Type impactHitType) : base(missionMode, mediumTypes)
    {
        _impactHitType = impactHitType;
    }
    
    //==============================    
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {        
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        // The take-hit subscription fills `_characterHit`, which `OnActorDie` reads to decide
        // whether a kill qualifies.
        ZGDfiEventDispatcher.sharedInstance.eventActorTakeHit += OnActorTakeHit;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        
        // Both hit and die handlers are removed together so the hit map stops changing once the
        // counter ends.
        ZGDfiEventDispatcher.sharedInstance.eventActorTakeHit -= OnActorTakeHit;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }
    
    protected override void Reset()
    {
        _characterKillCount = 0;
    }

    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            // The victim's `slotIndex` is the same key `OnActorTakeHit` uses, so the lookup finds
            // the hit that victim last took.
            var characterId = actorVictim.slotIndex;
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player) && IsAttackAppropriate(characterId))
            {
                _characterKillCount += 1;
                // The victim's entry is cleared after a counted kill, so a later death of the same
                // slot counts only if a new matching hit is recorded first.
                ClearActorLastHit(characterId);
            }
        }
    }
    
    /// <summary>
    /// Records every hit without checking `isLocked` or `isActive`, overwriting any earlier entry
    /// for that slot. For example, if slot 2 is hit by type A then type B, the map ends with 2 → B.
    /// </summary>
    private void OnActorTakeHit(ZGDfiActor actor, ZGDfiImpactHit impactHit)
    {
        var characterId = actor.slotIndex;
        // Removing first is needed because `Dictionary.Add` throws `ArgumentException` when the
        // key already exists.
        ClearActorLastHit(characterId);
        _characterHit.Add(characterId, impactHit.type);
    }
    
    /// <summary>
    /// Removes the slot's recorded hit if present; a slot with no entry is left as is.
    /// </summary>
    private void ClearActorLastHit(int slotIndex)
    {
        if (_characterHit.ContainsKey(slotIndex))
        {
            _characterHit.Remove(slotIndex);
        }
    }
    
    /// <summary>
    /// Returns false when the slot has no recorded hit; otherwise compares the stored type with
    /// `_impactHitType`. For example, with a target of B, a stored 2 → B gives true and a stored 2
    /// → A gives false.
    /// </summary>
    private bool IsAttackAppropriate(int slotIndex)
    {
        var isAppropriate = false;
        if (_characterHit.ContainsKey(slotIndex))
        {
            isAppropriate = _characterHit[slotIndex] == _impactHitType;
        }
        return isAppropriate;
    }
}

/// <summary>
/// Counts local-player kills made while the killer's rage aspect reports enraged, reported at match
/// end.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterEnrage : ZGDfiMissionCounterGpBase 
{
    private int _characterKillCount;

    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterEnrage(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }
    
    protected override void Reset()
    {
        _characterKillCount = 0;
    }

    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                var characterTypeVictim = actorVictim.player.characterType;
                // The enraged state is read at the moment of death, not when the fatal hit landed.
                if (actorKiller.aspectRage.isEnrage)
                {
                    _characterKillCount += 1;
                }
            }
        }
    }
}

/// <summary>
/// Counts local-player kills made while the killer's current health equals maximum health within a
/// tolerance of 0.1, reported at match end.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterFullHp : ZGDfiMissionCounterGpBase 
{
    private int _characterKillCount;
        
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterFullHp(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }  
    
    //==============================      
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }

    protected override void Reset()
    {
        _characterKillCount = 0;
    }
    
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }

    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                var characterTypeVictim = actorVictim.player.characterType;
                // Health is compared by absolute difference rather than equality. For example,
                // with `maxHp` 100, a current value of 100 gives 0 and counts, while 99 gives 1
                // and does not.
                if (System.Math.Abs(actorKiller.aspectHealth.curHpCount - actorKiller.maxHp) < 0.1f)
                {
                    _characterKillCount += 1;
                }
            }
        }                      
    }
}

/// <summary>
/// Tracks the longest run of local-player kills with no local-player death in between, and reports
/// that best run rather than the total number of kills.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterNoDyingSequential : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// Highest value the running streak reached; Reset clears it along with the running streak.
    /// </summary>
    private int _maxCharacterKillCount;
    /// <summary>
    /// Current streak; set to zero whenever the local player's character dies.
    /// </summary>
    private int _characterKillCount;
        
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterNoDyingSequential(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }  
    
    //==============================      
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }

    protected override void Reset()
    {
        _characterKillCount = 0;
        // Both values are cleared so a new activation starts with no streak and no best.
        _maxCharacterKillCount = 0;
    }
    
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            // Reports the best streak, not the current one, so a death late in the match does not
            // lose an earlier run.
            var counterDelta = GetCounterDelta(_maxCharacterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }

    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            // The victim test runs before the killer test, so a death of the local player resets
            // the streak even if the local player is also the killer, and such a death is never
            // counted as a kill.
            if (gpModuleStaff.GetIsPlayerLocal(actorVictim.player))
            {
                _characterKillCount = 0;
            }
            else if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                var characterTypeVictim = actorVictim.player.characterType;
                _characterKillCount += 1;
                // Updates the best after each kill. For example, kills 1, 2, 3, then a death
                // resets the streak to 0; two more kills bring it to 2, and the best stays 3,
                // which is what gets reported.
                _maxCharacterKillCount = Mathf.Max(_maxCharacterKillCount, _characterKillCount);
            }
        }                      
    }
}

/// <summary>
/// Counts local-player kills made while the killer's health ratio, current over maximum, is at or
/// below `_partHpReq`. Reported at match end.
/// </summary>
internal class ZGDfiMissionCounterKillCharacterPartHp : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// Upper bound, inclusive, on the killer's health ratio for a kill to count.
    /// </summary>
    private const float _partHpReq = 0.11f;
    private int _characterKillCount;
        
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillCharacterPartHp(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }  
    
    //==============================      
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }

    protected override void Reset()
    {
        _characterKillCount = 0;
    }
    
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_characterKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }

    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                // The ratio is current health divided by `maxHp`. For example, a ratio of 0.10
                // passes the check below, while 0.12 fails.
                var hpPart = actorKiller.aspectHealth.curHpCount / actorKiller.maxHp;
                if (hpPart <= _partHpReq)
                {
                    _characterKillCount += 1;
                }
            }
        }                      
    }
}

/// <summary>
/// Counts every kill made by the local player, with no further condition, and reports the total at
/// match end.
/// </summary>
internal class ZGDfiMissionCounterKillOpponent : ZGDfiMissionCounterGpBase 
{
    private int _opponentKillCount;
        
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterKillOpponent(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes) { }
    
    //==============================      
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
    }	
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
    }
    
    protected override void Reset()
    {
        _opponentKillCount = 0;
    }
    
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_opponentKillCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    private void OnActorDie(ZGDfiActor actorVictim, ZGDfiActor actorKiller, bool byDeathZone)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actorKiller != null && gpModuleStaff.GetIsPlayerLocal(actorKiller.player))
            {
                // Any victim counts, as long as the killer is the local player.
                _opponentKillCount += 1;
            }
        }
    }
}

// MATCH
internal class ZGDfiMissionCounterMatchBonusPick : ZGDfiMissionCounterGpBase 
{
    /// <summary>
    /// When false, `ShouldActivate` ignores `mediumTypes` and requires only free-for-all mode.
    /// </summary>
    private readonly bool _shouldCheckMediumType;
    /// <summary>
    /// Bonuses picked up by the local player during the current activation.
    /// </summary>
    private int _bonusPickedCount;
        
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterMatchBonusPick(
        ZGDfiMissionModeBase missionMode,
        bool shouldCheckMediumType,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode, mediumTypes)
    {
        _shouldCheckMediumType = shouldCheckMediumType;
    } 
    
    //==============================      
    // METHODS        
    //==============================
    
    protected override void DoBegin()
    {
        RegisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventBonusPicked += OnBonusPicked;
    }
    
    protected override void DoEnd()
    {
        UnregisterMatchStart();
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
        ZGDfiEventDispatcher.sharedInstance.eventBonusPicked -= OnBonusPicked;
    }
    
    protected override void Reset()
    {
        _bonusPickedCount = 0;
    }
    
    /// <summary>
    /// With the medium check on, this behaves like the kill counters. With it off, any free-for-all
    /// match activates whatever the medium.
    /// </summary>
    protected override bool ShouldActivate(NorroRel.ZGpConfig gpConfig)
    {
        var shouldActivate = false;
        if (_shouldCheckMediumType)
        {
            shouldActivate = mediumTypes.Contains(gpConfig.mediumType) && gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        }
        else
        {
            shouldActivate = gpConfig.modeType == NorroRel.ZGpModeType.Ffa;
        }
        return shouldActivate;
    }
    
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var counterDelta = GetCounterDelta(_bonusPickedCount);
            missionMode.TakeCounter(counterDelta);
            Deactivate();
        }
    }
    
    /// <summary>
    /// Every pickup by the local player's actor adds one. The bonus name is not considered.
    /// </summary>
    private void OnBonusPicked(string bonusName, ZGDfiActor actor)
    {
        if (isLocked)
        {
            return;
        }
        if (isActive)
        {
            var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
            if (actor != null && gpModuleStaff.GetIsPlayerLocal(actor.player))
            {
                _bonusPickedCount += 1;
            }
        }
    }
}

/// <summary>
/// Built on `ZGDfiMissionCounterBase`, so it has no activation step. On each match end it reports 1
/// when the local player finished with the configured character in an allowed medium, and 0
/// otherwise.
/// </summary>
internal class ZGDfiMissionCounterMatchFinishCharacter : ZGDfiMissionCounterBase 
{
    private readonly NorroRel.ZCharacterType _characterType;

    /// <summary>
    /// Replaced by the constructor's list.
    /// </summary>
    private readonly List<NorroRel.ZMediumType> _mediumTypes = new();
    
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterMatchFinishCharacter(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes,
        NorroRel.ZCharacterType characterType) : base(missionMode)
    {
        _mediumTypes = mediumTypes;
        _characterType = characterType;
    }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
    }

    protected override void DoEnd()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
    }
    
    /// <summary>
    /// No `isActive` check exists here. Every match end while unlocked calls `TakeCounter`,
    /// including with 0 when the match does not qualify.
    /// </summary>
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        {
            var counterDelta = GetCounter(egContext);
            missionMode.TakeCounter(counterDelta);
        }
    }

    /// <summary>
    /// Yields 0 or 1. The medium type is taken from the match context's config, and a null self
    /// outcome yields 0.
    /// </summary>
    private int GetCounter(ZGDfiEgContext egContext)
    {
        var counter = 0;
        if (_mediumTypes.Contains(egContext.gpConfig.mediumType))
        {
            var selfOutcome = egContext.GetSelfOutcome();
            // Both the null check and the character match must pass. For example, finishing with a
            // different character type yields 0.
            if (selfOutcome != null && selfOutcome.characterType == _characterType)
            {
                counter = 1;
            }
        }
        return counter;
    }
}

/// <summary>
/// Adds 1 to the mission each time the dispatcher raises the max-friend-count match event, unless
/// locked.
/// </summary>
internal class ZGDfiMissionCounterMatchPlayedMaxFriendCount : ZGDfiMissionCounterBase
{
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterMatchPlayedMaxFriendCount(
        ZGDfiMissionModeBase missionMode) : base(missionMode) { }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchPlayedMaxFriendCount += OnMatchPlayedMaxFriendCount;
    }
    
    protected override void DoEnd()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchPlayedMaxFriendCount -= OnMatchPlayedMaxFriendCount;
    }
    
    /// <summary>
    /// The event carries no data, so each firing counts exactly once.
    /// </summary>
    private void OnMatchPlayedMaxFriendCount()
    {
        if (isLocked)
        {
            return;
        }
        missionMode.TakeCounter(1);
    }
}

/// <summary>
/// Adds 1 each time a match-result share completes, unless locked.
/// </summary>
internal class ZGDfiMissionCounterMatchResultShare : ZGDfiMissionCounterBase
{
    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterMatchResultShare(
        ZGDfiMissionModeBase missionMode) : base(missionMode) { }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchResultShareComplete += OnMatchResultShareComplete;
    }
    
    protected override void DoEnd()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchResultShareComplete -= OnMatchResultShareComplete;
    }
    
    /// <summary>
    /// Each completion event adds one, with no per-match limit enforced here.
    /// </summary>
    private void OnMatchResultShareComplete()
    {
        if (isLocked)
        {
            return;
        }
        missionMode.TakeCounter(1);
    }
}

/// <summary>
/// At each match end in an allowed medium, reports the local player's XP gain from the match
/// outcome, passed through `GetCounterDelta`.
/// </summary>
internal class ZGDfiMissionCounterRecieveXp : ZGDfiMissionCounterBase 
{
    /// <summary>
    /// Medium types whose matches contribute XP; any other medium reports 0.
    /// </summary>
    private readonly List<NorroRel.ZMediumType> _mediumTypes;

    //==============================
    // INIT
    //==============================
    public ZGDfiMissionCounterRecieveXp(
        ZGDfiMissionModeBase missionMode,
        List<NorroRel.ZMediumType> mediumTypes) : base(missionMode)
    {
        _mediumTypes = mediumTypes;
    }
    
    //==============================
    // METHODS
    //==============================
    
    protected override void DoBegin()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd += OnMatchEnd;
    }

    protected override void DoEnd()
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchEnd -= OnMatchEnd;
    }
    
    /// <summary>
    /// Like the finish-character counter, this reports on every unlocked match end with no active
    /// gate, so non-qualifying matches send 0.
    /// </summary>
    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        if (isLocked)
        {
            return;
        }
        {
            var counterDelta = GetCounter(egContext);
            missionMode.TakeCounter(counterDelta);
        }
    }

    /// <summary>
    /// Starts from 0 and is only replaced when the medium is allowed and a self outcome exists.
    /// Otherwise 0 is returned.
    /// </summary>
    private int GetCounter(ZGDfiEgContext egContext)
    {
        var counter = 0;
        if (_mediumTypes.Contains(egContext.gpConfig.mediumType))
        {
            var selfOutcome = egContext.GetSelfOutcome();
            if (selfOutcome != null)
            {
                // The outcome's `deltaXp` goes through the same `GetCounterDelta` step the
                // match-scoped counters apply to their tallies.
                counter = GetCounterDelta(selfOutcome.deltaXp);
            }
        }
        return counter;
    }            
}

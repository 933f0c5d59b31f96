/*
 * Drives one AI-controlled actor by choosing among child pattern components. Begin initializes
 * lazily, collecting and name-sorting the child patterns, finding the human player and the bonus
 * portals, and then waits a random delay before Update starts evaluating patterns. On each
 * activated frame, Update builds a context snapshot holding the frag difference, the other cursors
 * and the available bonuses. It gives each candidate pattern its own context built from that
 * snapshot and begins the first pattern whose conditions pass, ending the one chosen before. Lane
 * and abyss triggers call the enter and leave methods to track position, and dispatcher hit events
 * lock and unlock the attack locker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Unity3d.Gp;

[RequireComponent(typeof(Collider), typeof(Rigidbody))]
public class RenlaVanCursor : MonoBehaviour
{
    /// <summary>
    /// Bounds in seconds for the random delay between Begin and activation; CoActivate draws it
    /// with Random.Range(min, max), so 1 and 3 give a wait somewhere in that span.
    /// </summary>
    [SerializeField]
    private float _activateDurationMin;
    [SerializeField]
    private float _activateDurationMax;

    private ZGDfiActor _actor;
    private List<RenlaVanPattern> _patterns;
    /// <summary>
    /// Lanes whose triggers currently contain the cursor, in entry order; LaneEnter appends and
    /// LaneLeave removes one matching entry, so overlapping lanes can be held at once.
    /// </summary>
    private List<RenlaVanLane> _enteredLanes = new List<RenlaVanLane>();
    /// <summary>
    /// Index into _patterns of the most recently begun pattern, or null before any pattern has been
    /// chosen; Update uses it to limit which patterns may take over.
    /// </summary>
    private int? _lastPatternIndex;
    private ZGDfiPlayer _humanPlayer;
    private IEnumerable<ZGDfiBonusPortal> _bonusPortals;

    /// <summary>
    /// Lockers backing isInAbyss and isAttacking; abyss calls and the owned actor's hit events lock
    /// and unlock them.
    /// </summary>
    private ZLocker _lockerAbysse = new ZLockerSemaphore();
    private ZLocker _lockerAttack = new ZLockerSemaphore();

    private bool _isBegun;
    private bool _isActivated;
    private bool _isInitialized;

    #region IGameElement implementation

    /// <summary>
    /// Registers with the conductor when one exists and subscribes to hit events; pattern setup
    /// waits until Begin.
    /// </summary>
    void Start()
    {
        _actor = gameObject.GetComponentInParents<ZGDfiActor>();

        var conductor = ZScriptController<RenlaVanConductor>.TryFind();
        if (conductor != null)
        {
            conductor.RegisterCursor(this);
        }

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorBeginHit += OnActorBeginHit;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorEndHit += OnActorEndHit;
    }

    void OnDestroy()
    {
        // Ends the running pattern before the pattern list is cleared below.
        TryEnd();

        var conductor = ZScriptController<RenlaVanConductor>.TryFind();
        if (conductor != null)
        {
            conductor.UnregisterCursor(this);
        }

        // Unsubscribes only while the dispatcher still has an instance, so teardown does not reach
        // for a missing one.
        if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorBeginHit -= OnActorBeginHit;
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorEndHit -= OnActorEndHit;
        }

        if (_patterns != null)
        {
            _patterns.Clear();
            _patterns = null;
        }
    }

    /// <summary>
    /// _patterns is non-null here because _isActivated is only set by CoActivate, which Begin
    /// starts after TryInitialize.
    /// </summary>
    void Update()
    {
        if (_isActivated)
        {
            // Patterns are tried in name order, so a lower index has priority. While the last
            // chosen pattern is still begun, only patterns before it may preempt it, plus the
            // pattern itself if it can be restarted: with 5 patterns and pattern 2 running, range
            // is 2 (indices 0 and 1), or 3 if pattern 2 is restartable. Once it has ended, all
            // patterns are tried again.
            var range = _patterns.Count;
            var hasLast = _lastPatternIndex.HasValue && _patterns[_lastPatternIndex.Value].isBegun;
            if (hasLast)
            {
                var lastPattern = _patterns[_lastPatternIndex.Value];
                range = lastPattern.couldBeRestarted ? _lastPatternIndex.Value + 1 : _lastPatternIndex.Value;
            }

            // One snapshot per frame; each candidate gets its own context instance built from it.
            var prototypeContext = CreateContext();
            for (int patternIndex=0; patternIndex<range; ++patternIndex)
            {
                var iPattern = _patterns[patternIndex];
                var context = RetaingContext(prototypeContext);
                if (iPattern != null && iPattern.CheckForReady(context))
                {
                    // The previously chosen pattern is ended even when the winner is that same
                    // pattern restarting.
                    if (hasLast)
                    {
                        _patterns[_lastPatternIndex.Value].End();
                    }

                    _patterns[patternIndex].Begin(context);
                    _lastPatternIndex = patternIndex;

                    break;
                }

                // Only the contexts of rejected patterns are cleared; the winner keeps its context
                // after Begin.
                ReleaseContext(context);
            }
        }
    }
    #endregion

    #region properties
    public bool isBegun
    {
        get
        {
            return _isBegun;
        }
    }

    public bool isOnLane
    {
        get
        {
            return _enteredLanes.Count > 0;
        }
    }

    public bool isInAbyss
    {
        get
        {
            return _lockerAbysse.isLocked;
        }
    }

    public bool isAttacking
    {
        get
        {
            return _lockerAttack.isLocked;
        }
    }

    /// <summary>
    /// Returns the earliest entered lane still occupied, or null when the cursor is on no lane.
    /// </summary>
    public RenlaVanLane curLane
    {
        get
        {
            var curLane = default(RenlaVanLane);

            if (isOnLane)
            {
                curLane = _enteredLanes.First();
            }

            return curLane;
        }
    }

    public ZGDfiActor actor
    {
        get { return _actor; }
    }

    public Vector2 position
    {
        get { return transform.position; }
    }
    #endregion

    #region APIs
    /// <summary>
    /// Marks the cursor begun, initializes on first use, then starts the random activation delay;
    /// no pattern is evaluated until that delay ends.
    /// </summary>
    public void Begin()
    {
        _isBegun = true;

        TryInitialize();

        StartCoroutine(CoActivate());
    }

    public void End()
    {
        _isBegun = false;
        _isActivated = false;

        // Cancels a pending CoActivate, so a cursor ended during its delay never activates; a
        // later Begin restarts the delay.
        StopAllCoroutines();

        if (_lastPatternIndex.HasValue && _patterns[_lastPatternIndex.Value] != null)
        {
            _patterns[_lastPatternIndex.Value].TryEnd();
        }
    }

    public void TryEnd()
    {
        if (_isBegun)
        {
            End();
        }
    }

    public void LaneEnter(RenlaVanLane lane)
    {
        _enteredLanes.Add(lane);
    }

    public void LaneLeave(RenlaVanLane lane)
    {
        _enteredLanes.Remove(lane);
    }

    public void AbyssEnter()
    {
        _lockerAbysse.Lock(null);
    }

    public void AbyssLeave()
    {
        _lockerAbysse.Unlock(null);
    }
    #endregion

    #region private methods
    /// <summary>
    /// Runs once: caches player 0 from the staff module as the human opponent, collects the child
    /// patterns sorted by GameObject name and binds each to this cursor, and looks up the scene's
    /// bonus portals for later contexts.
    /// </summary>
    private void Initialize()
    {
        _isInitialized = true;

        _humanPlayer = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>().GetPlayer(0);

        var listOfPattern = GetComponentsInChildren<RenlaVanPattern>() as RenlaVanPattern[];
        _patterns = new List<RenlaVanPattern>(listOfPattern.OrderBy(pIt => pIt.name));

        foreach (var iPattern in _patterns)
        {
            iPattern.Initialize(this);
        }

        _bonusPortals = UGameObjectExt.FindSceneObjectsComponents<ZGDfiBonusPortal>();
    }

    private void TryInitialize()
    {
        if (!_isInitialized)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Waits the random delay, then enables pattern selection in Update.
    /// </summary>
    private IEnumerator CoActivate()
    {
        var activateDuration = Random.Range(_activateDurationMin, _activateDurationMax);

        yield return new WaitForSeconds(activateDuration);

        _isActivated = true;
    }

    private RenlaVanContext CreateContext()
    {
        var context = new RenlaVanContext();

        // fragsDelta is this actor's frags minus the human player's, e.g. 7 - 4 = 3 means this
        // actor leads by 3.
        context.SetValue(RenlaVanContext.Key.fragsDelta, _actor.player.frags - _humanPlayer.frags);
        // Enemies are every registered cursor except this one, and bonuses are the current units
        // of portals that hold one; both are deferred LINQ queries evaluated when read.
        context.SetValue(RenlaVanContext.Key.enemies, ZScriptController<RenlaVanConductor>.Find().allCursors.Except(new RenlaVanCursor[] { this }));
        context.SetValue(RenlaVanContext.Key.bonuses, _bonusPortals.Where(xIt => xIt.curBonusUnit != null).Select(xIt => xIt.curBonusUnit));

        foreach (var iCursor in ZScriptController<RenlaVanConductor>.Find().allCursors)
        {
        }

        return context;
    }

    private RenlaVanContext RetaingContext(RenlaVanContext prototype)
    {
        var context = new RenlaVanContext(prototype);

        return context;
    }

    private void ReleaseContext(RenlaVanContext context)
    {
        context.Clear();
    }
    #endregion

    #region events handling
    /// <summary>
    /// Locks when the owned actor's hit begins and unlocks when it ends, so isAttacking reflects
    /// this actor only; events for other actors are ignored.
    /// </summary>
    private void OnActorBeginHit(ZGDfiActor actor, ZGDfiImpactHit hit)
    {
        if (actor == _actor)
        {
            _lockerAttack.Lock(null);
        }
    }

    private void OnActorEndHit(ZGDfiActor actor, ZGDfiImpactHit hit)
    {
        if (actor == _actor)
        {
            _lockerAttack.Unlock(null);
        }
    }
    #endregion
}

/*
 * Defines pattern conditions: components that a RenlaVanPattern initializes and then asks to Check
 * against a shared RenlaVanContext. A check reads the owning pattern's cursor or values in the
 * context. The enemy and bonus conditions also write their filtered sequence back under the same
 * key, so anything that reads that key afterwards sees only what passed. Those filters are
 * deferred LINQ queries, so they run again whenever a later Count or enumeration reads them. The
 * chance conditions roll at most once per cooldown, which a coroutine times, and return false in
 * between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using JalriNor.Skeleton;

/// <summary>
/// Subclasses implement DoCheck and may hook DoInitialize and DoDestroy; cursor and pattern are
/// usable only after Initialize has stored the pattern.
/// </summary>
public abstract class RenlaVanCondition : MonoBehaviour
{
    #region Fields

    private bool _isInitialized;
    private RenlaVanPattern _pattern;

    #endregion

    #region Methods

    protected abstract bool DoCheck(RenlaVanContext outContext);

    /// <summary>
    /// The pattern is cleared before DoDestroy runs, so overrides cannot reach cursor or pattern
    /// there.
    /// </summary>
    private void OnDestroy()
    {
        _isInitialized = false;
        _pattern = null;

        DoDestroy();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Resolves through the pattern on every access, so it throws while the pattern is null.
    /// </summary>
    public RenlaVanCursor cursor
    {
        get { return pattern.cursor; }
    }

    public RenlaVanPattern pattern
    {
        get { return _pattern; }
    }

    #endregion

    #region Public

    public void Initialize(RenlaVanPattern pattern)
    {
        _isInitialized = true;
        _pattern = pattern;

        DoInitialize();
    }

    /// <summary>
    /// The check may change outContext: the filtering subclasses replace entries in it.
    /// </summary>
    public bool Check(RenlaVanContext outContext)
    {
        var result = DoCheck(outContext);
        return result;
    }

    #endregion

    #region Protected

    protected virtual void DoInitialize()
    {
    }

    protected virtual void DoDestroy()
    {
    }

    #endregion
}

internal class RenlaVanConditionAbyssEnter : RenlaVanCondition
{
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        var result = cursor.isInAbyss;
        return result;
    }
}

public class RenlaVanConditionBonusExists : RenlaVanCondition
{
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        // bonuses must be present in the context; Count walks the whole sequence, including any
        // deferred filters stacked on it.
        var bonuses = outContext.GetValue<IEnumerable<ZGDfiBonusUnit>>(RenlaVanContext.Key.bonuses);
        var result = bonuses.Count() > 0;

        return result;
    }
}

public class RenlaVanConditionBonusOfTypeExists : RenlaVanCondition
{
    [SerializeField]
    private ZGDfiBonusUnit.Type _bonusType;

    protected override bool DoCheck(RenlaVanContext outContext)
    {
        var bonuses = outContext.GetValue<IEnumerable<ZGDfiBonusUnit>>(RenlaVanContext.Key.bonuses);
        // The filter is deferred: it is stored back unevaluated and runs again on each
        // enumeration.
        var checkedBonuses = bonuses.Where(xIt => xIt.type == _bonusType);

        outContext.SetValue(RenlaVanContext.Key.bonuses, checkedBonuses);

        var result = checkedBonuses.Count() > 0;
        return result;
    }
}

internal class RenlaVanConditionChance : RenlaVanCondition
{
    [SerializeField]
    private float _chance;

    [SerializeField]
    private float _duration;

    private System.Random _random = new System.Random();

    private bool _isReady = true;

    /// <summary>
    /// While ready, each call rolls once and starts the cooldown whether or not the roll succeeds;
    /// during the cooldown it returns false without rolling. Example: a _chance of 0.25 and a
    /// _duration of 2 give at most one true per two seconds, with a one-in-four chance on each
    /// roll.
    /// </summary>
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        bool hasOrder = false;

        if (_isReady)
        {
            hasOrder = _random.NextDouble() < _chance;
            // The coroutine clears _isReady before this method returns, because StartCoroutine
            // runs the iterator up to its first yield at once.
            StartCoroutine(WaitForReady());
        }

        return hasOrder;
    }

    private IEnumerator WaitForReady()
    {
        _isReady = false;
        yield return new WaitForSeconds(_duration);

        _isReady = true;
    }
}

internal class RenlaVanConditionChanceByFrag : RenlaVanCondition
{
    [SerializeField]
    private float _minDuration;

    [SerializeField]
    private float _maxDuration;

    [SerializeField]
    private int _minFrags;

    [SerializeField]
    private int _maxFrags;

    [SerializeField]
    private float _minChance;

    [SerializeField]
    private float _maxChance;

    private float _curChance;
    private float _curDuration;

    private System.Random _random = new System.Random();

    private bool _isReady = true;

    /// <summary>
    /// Interpolates the chance and the cooldown linearly by the clamped fragsDelta; _maxFrags must
    /// differ from _minFrags for the division. Example: frags 0 to 10, a chance from 0.1 to 0.5 and
    /// a fragsDelta of 5 give 0.1 + 5 * 0.4 / 10 = 0.3; a fragsDelta of 15 is clamped to 10 and
    /// gives 0.5.
    /// </summary>
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        bool hasOrder = false;

        if (_isReady)
        {
            var curFrag = outContext.GetValue<int>(RenlaVanContext.Key.fragsDelta);
            // Clamping keeps the interpolated chance and duration within their configured ranges
            // even for deltas outside the frag bounds.
            var fragForCalc = Mathf.Clamp(curFrag, _minFrags, _maxFrags);

            _curChance = _minChance + (fragForCalc - _minFrags) * (_maxChance - _minChance) / (_maxFrags - _minFrags);
            _curDuration = _minDuration + (fragForCalc - _minFrags) * (_maxDuration - _minDuration) / (_maxFrags - _minFrags);

            hasOrder = _random.NextDouble() < _curChance;

            StartCoroutine(WaitForReady(_curDuration));
        }

        return hasOrder;
    }

    private IEnumerator WaitForReady(float duration)
    {
        _isReady = false;
        yield return new WaitForSeconds(duration);

        _isReady = true;
    }
}

internal class RenlaVanConditionEnemyAlive : RenlaVanCondition
{
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        var enemies = outContext.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies);
        // Keeps enemies that are outside the abyss and whose actor is alive; the result replaces
        // the enemies entry.
        var aliveEnemies = enemies.Where(xIt => !xIt.isInAbyss && xIt.actor.isAlive);

        outContext.SetValue(RenlaVanContext.Key.enemies, aliveEnemies);

        var result = aliveEnemies.Count() > 0;
        return result;
    }
}

internal class RenlaVanConditionEnemyAttacking : RenlaVanConditionEnemyFilter
{
    protected override bool CheckEnemy(RenlaVanCursor enemy)
    {
        var result = enemy.isAttacking;
        return result;
    }
}

/// <summary>
/// Subclasses decide for each enemy; the base narrows the enemies entry to those that pass and
/// reports whether any remain.
/// </summary>
public abstract class RenlaVanConditionEnemyFilter : RenlaVanCondition
{
    protected abstract bool CheckEnemy(RenlaVanCursor enemy);

    protected override bool DoCheck(RenlaVanContext outContext)
    {
        var enemies = outContext.GetValue<IEnumerable<RenlaVanCursor>>(RenlaVanContext.Key.enemies);
        // CheckEnemy runs whenever the stored query is enumerated, not only here, so it sees the
        // condition's state at that later moment.
        var checkedEnemies = enemies.Where(xIt => CheckEnemy(xIt));

        outContext.SetValue(RenlaVanContext.Key.enemies, checkedEnemies);

        var result = checkedEnemies.Count() > 0;
        return result;
    }
}

public class RenlaVanConditionEnemyPadding : RenlaVanConditionEnemyFilter
{
    public enum Type
    {
        In = 0,
        Out,
    }

    public enum ModeType
    {
        Horizontal = 0,
        Vertical,
    }

    [Serializable]
    public class ModeHorizontal : IMode
    {
        public float forward;
        public float backward;

        /// <summary>
        /// The accepted x offset from src to dst depends on which way src faces: facing Right it
        /// runs from -forward to backward, otherwise from -backward to forward, both bounds
        /// inclusive. Example: forward 2 and backward 1 while facing Right accept dx from -2 to 1.
        /// </summary>
        public bool CheckIsInInterval(RenlaVanCursor src, RenlaVanCursor dst)
        {
            var delta = dst.position - src.position;

            var back = (src.actor.direction == JalriNor.Model.ZDirHoriz.Right) ? (-forward) : (-backward);
            var front = (src.actor.direction == JalriNor.Model.ZDirHoriz.Right) ? (backward) : (forward);

            var result =
                delta.x >= back &&
                delta.x <= front;

            return result;
        }
    }

    [Serializable]
    public class ModeVertical : IMode
    {
        public float up;
        public float down;

        /// <summary>
        /// Accepts dy from -down to up inclusive and ignores x.
        /// </summary>
        public bool CheckIsInInterval(RenlaVanCursor src, RenlaVanCursor dst)
        {
            var delta = dst.position - src.position;

            var result =
                delta.y >= -down &&
                delta.y <= up;

            return result;
        }
    }

    private interface IMode
    {
        bool CheckIsInInterval(RenlaVanCursor src, RenlaVanCursor dst);
    }

    /// <summary>
    /// Chooses which of the two mode objects CheckEnemy uses.
    /// </summary>
    public ModeType modeType;

    [HideInInspector]
    public ModeHorizontal modeHorizontal = new ModeHorizontal();

    [HideInInspector]
    public ModeVertical modeVertical = new ModeVertical();

    [SerializeField]
    private Type _type;

    private Dictionary<ModeType, IMode> _typeToMode;

    /// <summary>
    /// The map holds the mode instances present at Awake; replacing modeHorizontal or modeVertical
    /// afterwards does not reach it.
    /// </summary>
    private void Awake()
    {
        _typeToMode = new Dictionary<ModeType, IMode>()
        {
            { ModeType.Horizontal, modeHorizontal },
            { ModeType.Vertical, modeVertical },
        };
    }

    private IMode curMode
    {
        get
        {
            var result = _typeToMode[modeType];
            return result;
        }
    }

    protected override bool CheckEnemy(RenlaVanCursor enemy)
    {
        var result = false;

        var isInInterval = curMode.CheckIsInInterval(cursor, enemy);
        // Out inverts the interval test, so enemies outside the chosen interval pass.
        result = (_type == Type.In) ? (isInInterval) : (!isInInterval);

        return result;
    }
}

internal class RenlaVanConditionEnemyReachable : RenlaVanConditionEnemyFilter
{
    public enum Type
    {
        In = 0,
        Out,
    }

    [SerializeField]
    private Type _paddingType;

    [SerializeField]
    private float _paddingTop;

    [SerializeField]
    private float _paddingBottom;

    [SerializeField]
    private float _paddingSide;

    /// <summary>
    /// In needs the enemy within _paddingSide horizontally and between -_paddingBottom and
    /// _paddingTop vertically. Out is not the opposite of In: it needs the enemy at least
    /// _paddingSide away horizontally and also on or beyond one vertical bound. Example: a side of
    /// 1, a top and bottom of 2 and a delta of (3, 0) pass neither In nor Out.
    /// </summary>
    protected override bool CheckEnemy(RenlaVanCursor enemy)
    {
        var result = false;

        var delta = enemy.position - cursor.position;
        if (_paddingType == Type.In)
        {
            var checkX = Mathf.Abs(delta.x) <= _paddingSide;
            var checkY = delta.y >= -_paddingBottom && delta.y <= _paddingTop;

            result = checkX && checkY;
        }
        else
        {
            var checkX = Mathf.Abs(delta.x) >= _paddingSide;
            var checkY = delta.y <= -_paddingBottom || delta.y >= _paddingTop;

            result = checkX && checkY;
        }

        return result;
    }
}

internal class RenlaVanConditionEnrage : RenlaVanCondition
{
    protected override bool DoCheck(RenlaVanContext outContext)
    {
        var result = cursor.actor.aspectRage.isEnrage;
        return result;
    }
}

internal class RenlaVanConditionHitGiven : RenlaVanConditionEnemyFilter
{
    [SerializeField]
    private ZGDfiImpactHit.Type _hitType;

    /// <summary>
    /// Only the most recent actor that this cursor's actor hit with the configured hit type is
    /// kept; an earlier target is forgotten.
    /// </summary>
    private ZGDfiActor _lastHittedActor;

    /// <summary>
    /// Subscribes when the pattern initializes the condition; DoDestroy removes the handler only if
    /// the dispatcher still exists.
    /// </summary>
    protected override void DoInitialize()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorTakeHit += OnActorTakeHit;
    }

    protected override void DoDestroy()
    {
        if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorTakeHit -= OnActorTakeHit;
        }
    }

    /// <summary>
    /// An enemy passes only if it is that actor and its hit order exists and has not ended.
    /// </summary>
    protected override bool CheckEnemy(RenlaVanCursor enemy)
    {
        var result = false;

        if (_lastHittedActor != null && enemy.actor == _lastHittedActor)
        {
            result = (_lastHittedActor.orderPool.orderHit != null) && (!_lastHittedActor.orderPool.orderHit.isEnded);
        }

        return result;
    }

    /// <summary>
    /// Receives every hit the dispatcher reports; hits owned by other actors or of another type are
    /// ignored.
    /// </summary>
    private void OnActorTakeHit(ZGDfiActor actor, ZGDfiImpactHit hit)
    {
        if (hit.ownerActor == cursor.actor && hit.type == _hitType)
        {
            _lastHittedActor = actor;
        }
    }
}

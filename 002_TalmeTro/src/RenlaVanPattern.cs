/*
 * Base behaviour for one cursor pattern: the cursor calls Initialize once, asks CheckForReady with
 * a context each frame, calls Begin when it chooses the pattern and calls End when it switches
 * away. Subclasses plug in through the DoInitizlize, DoBegin, DoEnd and DoUpdate hooks, and
 * listeners can watch begin and end through the two events. The component is enabled only while
 * begun, so DoUpdate runs only then.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JalriNor.Model;

public class RenlaVanPattern : MonoBehaviour
{
    [SerializeField]
    private bool _couldBeRestarted;

    private bool _isBegun;
    private bool _isInitialized;

    private RenlaVanCursor _cursor;
    private IEnumerable<RenlaVanCondition> _conditions;
    #region delegates
    /// <summary>
    /// Starts as an empty delegate, so raising the event never needs a null check.
    /// </summary>
    private Action<RenlaVanPattern> _eventPatternBegun = delegate { };
    public event Action<RenlaVanPattern> eventPatternBegun
    {
        add
        {
            _eventPatternBegun += value;
        }
        remove
        {
            _eventPatternBegun -= value;
        }
    }

    private Action<RenlaVanPattern> _eventPatternEnded = delegate { };
    public event Action<RenlaVanPattern> eventPatternEnded
    {
        add
        {
            _eventPatternEnded += value;
        }
        remove
        {
            _eventPatternEnded -= value;
        }
    }
    #endregion

    #region IGameElement implementation
    void Awake()
    {
            
    }

    void Start()
    {
        // Disabled unless already begun, so Update and DoUpdate run only between Begin and End.
        enabled = _isBegun;
    }

    void OnDestroy()
    {
        TryEnd();
    }

    protected virtual void Update()
    {
        DoUpdate();
    }
    #endregion

    #region Properties
    public bool couldBeRestarted
    {
        get
        {
            return _couldBeRestarted;
        }
    }

    public bool isBegun
    {
        get
        {
            return _isBegun;
        }
    }

    public RenlaVanCursor cursor
    {
        get { return _cursor; }
    }
    #endregion

    #region APIs
    public void Initialize(RenlaVanCursor cursor)
    {
        _isInitialized = true;

        _cursor = cursor;

        // Conditions come from child components sorted by name, and each is bound to this pattern
        // before the subclass hook runs.
        var listOfCondition = GetComponentsInChildren<RenlaVanCondition>() as RenlaVanCondition[];
        _conditions = new List<RenlaVanCondition>(listOfCondition.OrderBy(xIt => xIt.name));

        foreach (var iCondition in _conditions)
        {
            iCondition.Initialize(this);
        }

        DoInitizlize();
    }

    /// <summary>
    /// All conditions must pass; checking stops at the first failure, and a pattern with no
    /// conditions is always ready. Initialize must have run, since _conditions is set there.
    /// </summary>
    public bool CheckForReady(RenlaVanContext context)
    {
        var readyState = true;

        foreach (var iCondition in _conditions)
        {
            if (!iCondition.Check(context))
            {
                readyState = false;
                break;
            }
        }

        return readyState;
    }

    public void Begin(RenlaVanContext context)
    {
        _isBegun = true;

        enabled = true;

        DoBegin(context);

        _eventPatternBegun(this);
    }

    public void End()
    {
        _isBegun = false;

        // Unity's overloaded null check skips touching enabled once the component has been
        // destroyed, as when End is reached from OnDestroy.
        if (this != null)
        {
            enabled = false;
        }

        DoEnd();

        _eventPatternEnded(this);
    }

    public void TryEnd()
    {
        if (_isBegun)
        {
            End();
        }
    }

    protected virtual void DoInitizlize()
    {
    }

    protected virtual void DoBegin(RenlaVanContext context)
    {
    }

    protected virtual void DoEnd()
    {
    }

    protected virtual void DoUpdate()
    {
    }
    #endregion
}

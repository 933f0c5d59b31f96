/*
 * Defines HUD item components that sit on GameObjects: a base holding size, name and an opaque
 * context, plus a button, a label, a slider-backed number and a check switch. Button and switch
 * react to click messages by passing their context back through a stored action. The number item
 * keeps a current value inside a min..max range and maps it to the slider's 0..1 position. Its
 * event delegate is raised both when code sets the value and when the slider moves. The float and
 * int subclasses supply the mapping and the range-widening rule.
 */
using System;
using UnityEngine;

class ZGDfiDhudItem : MonoBehaviour
{
    #region Fields
    
    float _height;
    float _width;
    /// <summary>
    /// Opaque value that button, switch and number actions receive unchanged, so one callback can
    /// serve several items.
    /// </summary>
    object _context;
    string _itemName;

    #endregion

    #region Properties

    public float height
    {
        get
        {
            return _height;
        }
        set
        {
            _height = value;
        }
    }

    public float width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }

    public object context
    {
        get
        {
            return _context;
        }
        set
        {
            _context = value;
        }
    }

    public string itemName
    {
        get
        {
            return _itemName;
        }
        set
        {
            _itemName = value;
        }
    }

    #endregion
}

class ZGDfiDhudItemButton : ZGDfiDhudItem
{
    #region Fields

    Action<object> _action;

    #endregion

    #region Properties

    public Action<object> action
    {
        get
        {
            return _action;
        }
        set
        {
            _action = value;
        }
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Private and called by name through Unity/NGUI messaging when the object's collider is
    /// clicked; with no action assigned a click does nothing.
    /// </summary>
    private void OnClick()
    {
        if (_action != null)
        {
            _action(context);
        }
    }

    #endregion
}

class ZGDfiDhudItemLabel : ZGDfiDhudItem
{
    #region Fields
    
    protected UILabel _uiLabel;

    #endregion

    #region Properties

    public UILabel uiLabel
    {
        get
        {
            return _uiLabel;
        }
        set
        {
            _uiLabel = value;
        }
    }

    /// <summary>
    /// Reads and writes straight through to the wrapped UILabel, so uiLabel must be assigned before
    /// this is used.
    /// </summary>
    public virtual string text
    {
        get
        {
            return _uiLabel.text;
        }
        set
        {
            _uiLabel.text = value;
        }
    }

    #endregion
}

/// <summary>
/// TVal is restricted to comparable value types so OnSliderChange can detect real changes with
/// CompareTo; subclasses define how a value maps to and from the slider's 0..1 range.
/// </summary>
abstract class ZGDfiDhudItemNumber<TVal> : ZGDfiDhudItem
    where TVal : struct, IComparable
{
    #region Fields

    protected Action<TVal, object> _action;

    protected TVal _curValue;
    protected TVal _minValue;
    protected TVal _maxValue;

    protected UISlider _uiSlider;
    protected UILabel _uiLabelValue;

    #endregion

    #region Constructor

    protected ZGDfiDhudItemNumber()
    {
    }

    #endregion

    #region Properties/Abstract (AutoSetup)

    /// <summary>
    /// Must return the current value's position in [min, max] as 0..1; Renormalize is its inverse
    /// for a slider position.
    /// </summary>
    protected abstract float Normalize();

    protected abstract TVal Renormalize(float normalizedValue);

    protected abstract void DoRebound();

    #endregion

    #region Properties/(AutoTracking)

    public Action<TVal, object> action
    {
        get
        {
            return _action;
        }
        set
        {
            _action = value;
        }
    }

    public TVal curValue
    {
        get
        {
            return _curValue;
        }
        // Setting from code moves the slider and raises eventValueChanged but does not call
        // action, which only fires for slider input.
        set
        {
            _curValue = value;
            _uiSlider.sliderValue = Normalize();

            eventValueChanged(_curValue);
        }
    }

    public TVal minValue
    {
        get
        {
            return _minValue;
        }
    }

    public TVal maxValue
    {
        get
        {
            return _maxValue;
        }
    }

    #endregion

    #region Properties/(Auxiliary)

    public int reboundFactor = 2;

    public Action<TVal> eventValueChanged = (TVal a) => { };

    #endregion

    #region Properties/(Widget)

    public UISlider uiSlider
    {
        get
        {
            return _uiSlider;
        }
        set
        {
            _uiSlider = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Stores the values without raising any event; _uiSlider must already be assigned because the
    /// slider position is written here.
    /// </summary>
    public void SetupValues(TVal curValue, TVal minValue, TVal maxValue)
    {
        _curValue = curValue;
        _minValue = minValue;
        _maxValue = maxValue;

        _uiSlider.sliderValue = Normalize();
    }

    /// <summary>
    /// Widens or re-centres the range around the current value via the subclass rule; the value
    /// itself is kept and no event is raised.
    /// </summary>
    public void Rebound()
    {
        DoRebound();
        _uiSlider.sliderValue = Normalize();
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Called by the slider's event receiver. Only a slider position that maps to a different value
    /// is stored and reported, to action first and then eventValueChanged. For example, with an int
    /// range 0..10 and value 5, position 0.52 gives 5.2, which rounds to 5, so nothing fires.
    /// </summary>
    private void OnSliderChange(float value)
    {
        TVal newValue = Renormalize(value);//value
        if (_curValue.CompareTo(newValue) != 0)//if (curvalue != newvalue)
        {
            _curValue = newValue;
            if (_action != null)
            {
                _action(newValue, context);//value
            }

            eventValueChanged(newValue);
        }
    }

    #endregion
}

class ZGDfiDhudItemNumberFloat : ZGDfiDhudItemNumber<float>
{
    #region Methods

    protected override float Normalize()
    {
        // Example: value 3 in range 1..5 gives (3-1)/(5-1) = 0.5.
        float normalized = (_curValue - _minValue) / (_maxValue - _minValue);

        return normalized;
    }

    protected override float Renormalize(float normalizedValue)
    {
        // Example: position 0.25 in range 1..5 gives 1 + 4*0.25 = 2.
        float denormalized = _minValue + (_maxValue - _minValue) * normalizedValue;

        return denormalized;
    }

    protected override void DoRebound()
    {
        // Example: value 10 with factor 2 gives range 5..20. For value 0 the max floor of 0.01
        // gives 0..0.01 rather than 0..0.
        _minValue = Mathf.Clamp(_curValue / reboundFactor, 0, float.MaxValue);
        _maxValue = Mathf.Clamp(_curValue * reboundFactor, 0.01f, float.MaxValue);
    }

    #endregion
}

class ZGDfiDhudItemNumberInt : ZGDfiDhudItemNumber<int>
{
    #region Methods

    protected override float Normalize()
    {
        // Casting the min to float makes the division floating-point: value 4 in 0..10 gives 0.4
        // rather than integer 0.
        float normalized = (_curValue - (float)_minValue) / (_maxValue - _minValue);
        
        return normalized;
    }

    protected override int Renormalize(float normalizedValue)
    {
        // Rounding snaps the float slider to the nearest int, so 0.37 in range 0..10 gives 4.
        int denormalized = (int)(Mathf.Round(_minValue + (_maxValue - _minValue) * normalizedValue));//NOTE: use float slider, but return int value

        return denormalized;
    }

    protected override void DoRebound()
    {
        // _curValue / reboundFactor is integer division before Round, so value 7 with factor 2
        // gives min 3 and max 14; the max floor of 1 keeps value 0 from producing 0..0.
        _minValue = Mathf.Clamp((int)(Mathf.Round(_curValue / reboundFactor)), 0, int.MaxValue);
        _maxValue = Mathf.Clamp((int)(Mathf.Round(_curValue * reboundFactor)), 1, int.MaxValue);
    }

    #endregion
}

class ZGDfiDhudItemSwitch : ZGDfiDhudItem
{
    #region Fields

    public GameObject goCheck;

    Action<bool, object> _action;
    bool _isChecked;

    /// <summary>
    /// False until Start runs; before then isChecked only stores the flag.
    /// </summary>
    bool _isInited;

    #endregion

    #region Constructor

    public ZGDfiDhudItemSwitch()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shows whatever state was stored before the first frame, then lets later isChecked writes
    /// update the renderer immediately.
    /// </summary>
    void Start()
    {
        UpdateCheck();
        _isInited = true;
    }

    #endregion

    #region Properties

    public Action<bool, object> action
    {
        get
        {
            return _action;
        }
        set
        {
            _action = value;
        }
    }

    public bool isChecked
    {
        get
        {
            return _isChecked;
        }
        set
        {
            _isChecked = value;
            if (_isInited)
            {
                UpdateCheck();
            }
        }
    }

    #endregion

    #region Utils

    void UpdateCheck()
    {
        goCheck.renderer.enabled = _isChecked;
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Flips the state, tells action the new state, then shows it by enabling or disabling
    /// goCheck's renderer.
    /// </summary>
    private void OnClick()
    {
        _isChecked = !_isChecked;

        if (_action != null)
        {
            _action(_isChecked, context);
        }

        UpdateCheck();
    }

    #endregion
}

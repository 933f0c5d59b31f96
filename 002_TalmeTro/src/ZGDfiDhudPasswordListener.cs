/*
 * Detects a tap sequence across four regions of the left half of the screen and reports a
 * completed sequence to a delegate. Only the recognizer for the current step is attached, and each
 * tap advances the step. After the fourth tap the delegate is notified and the sequence restarts.
 * Pausing more than 0.7 seconds between taps resets it to the first step.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Gesture;
using JalriNor.Model;

class ZGDfiDhudPasswordListener : MonoBehaviour, JalriNor.Skeleton.ZIAttachable
{
    #region Constants

    const float _timeoutDuration = 0.7f;

    #endregion

    #region Fields

    ZGDfiDhudPasswordListener.IDelegate _listenerDelegate;

    bool _isAttached;
    int _curStepIndex;
    float _timeRest;

    List<ZIGestureRecognizer> _recognizers = new List<ZIGestureRecognizer>();

    #endregion

    #region Constructor

    public ZGDfiDhudPasswordListener()
    {
    }

    void Awake()
    {
        // Uses the left half of the screen.
        var rectScreen = new Rect(0, 0, Screen.width/2f, Screen.height);

        var rectSubscreens = new Rect[]
        {
            ZRect.CreateFromPoints(ZRect.LC(rectScreen), ZRect.CT(rectScreen)),
            ZRect.CreateFromPoints(ZRect.CC(rectScreen), ZRect.RT(rectScreen)),
            ZRect.CreateFromPoints(ZRect.LB(rectScreen), ZRect.CC(rectScreen)),
            ZRect.CreateFromPoints(ZRect.CB(rectScreen), ZRect.RC(rectScreen)),
        };

        for (int i = 0; i < rectSubscreens.Length; i++)
        {
            // Each region gets a tap recognizer; its index is passed as context.
            ZIGestureRecognizer recognizer = ZGestureFactory.CreateGrTap(rectSubscreens[i], 100f, OnTap, i);
            
            _recognizers.Add(recognizer);
        }
    }

    #endregion

    #region Methods

    void Update()
    {
        // Step 0 has no timeout; later steps count down from the last tap.
        if (_curStepIndex > 0)
        {
            _timeRest -= Time.deltaTime;
            if (_timeRest <= 0)
            {
                SwitchToStep(0);
            }
        }

        //AddDebug
        if (Input.GetKeyDown(KeyCode.Home))
        {
            OnPasswordEnter();
        }
    }

    #endregion

    //Properties

    public ZGDfiDhudPasswordListener.IDelegate listenerDelegate
    {
        get
        {
            return _listenerDelegate;
        }
        set
        {
            _listenerDelegate = value;
        }
    }

    #region Input events

    void OnTap(Vector2 tapPosition, object context)
    {
        // After the last of the four regions is tapped, reports the password and restarts.
        if (_curStepIndex == _recognizers.Count - 1)//последний шаг
        {
            OnPasswordEnter();
            SwitchToStep(0);
        }
        else
        {
            SwitchToStep(_curStepIndex + 1);
        }
    }

    #endregion

    #region Utilits

    /// <summary>
    /// Swaps the attached recognizer only while the listener is attached; each switch restarts the
    /// 0.7-second timer.
    /// </summary>
    void SwitchToStep(int newStepIndex)
    {
        if (isAttached)
        {
            _recognizers[_curStepIndex].Detach();
            _recognizers[newStepIndex].Attach();
        }

        _curStepIndex = newStepIndex;
        _timeRest = _timeoutDuration;
    }
    void OnPasswordEnter()
    {
        if (_listenerDelegate != null)
        {
            _listenerDelegate.OnPasswordEnter();
        }
    }

    #endregion
    
    #region ZIAttachable

    //Properties

    public bool isAttached
    {
        get
        {
            return _isAttached;
        }
    }

    //Methods

    public void Attach()
    {
        _isAttached = true;

        //Set active recognizer
        _curStepIndex = 0;
        // Attaching always restarts the sequence at the first region.
        _recognizers[_curStepIndex].Attach();
    }
    
    public void Detach()
    {
        _isAttached = false;

        //Drop active recognizer
        _recognizers[_curStepIndex].Detach();
        // Detaches whichever step was active, then rewinds so a later Attach starts cleanly.
        _curStepIndex = 0;
    }

    #endregion

    public interface IDelegate
    {
        void OnPasswordEnter();
    }
}

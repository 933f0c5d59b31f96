/*
 * Base for components that answer the back input, either a gamepad key down or
 * ZGDfiGamepadListener.OnBackSimulate. Both paths call the subclass's HandleGamepadKeyDown and,
 * when it returns true, stamp _dateTimeKeyDownHandled. Any back input arriving within 0.15 seconds
 * of that stamp is ignored by every monitor.
 */
using System;

using UnityEngine;
using JalriNor.Skeleton;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiUiGridBtnBackMonitorBase : MonoBehaviour
{
    /// <summary>
    /// Static, so a handled press blocks every monitor of every subclass; the first subscriber
    /// whose handler returns true closes the window for all others reached by the same press.
    /// </summary>
    private static DateTime _dateTimeKeyDownHandled = DateTime.MinValue;

    private void Start()
    {
        DoStart();

        // Needs the ZGDfiUiGridManager shared instance to exist when Start runs.
        ZGDfiIUiGamepadModule gamepadModule = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.uiGamepadModule;
        gamepadModule.eventGamepadKeyDown += OnGamepadKeyDown;
        ZGDfiGamepadListener.OnBackSimulate += OnBackSimulate;
    }

    private void OnDestroy()
    {
        if (ZScriptEgoist<ZGDfiUiGridManager>.hasInstance)
        {
            ZGDfiIUiGamepadModule gamepadModule = ZScriptEgoist<ZGDfiUiGridManager>.sharedInstance.uiGamepadModule;
            gamepadModule.eventGamepadKeyDown -= OnGamepadKeyDown;
        }
        ZGDfiGamepadListener.OnBackSimulate -= OnBackSimulate;
    }

    protected DateTime dateTimeKeyDownHandled
    {
        get { return _dateTimeKeyDownHandled; }
        set { _dateTimeKeyDownHandled = value; }
    }

    protected virtual void DoStart() { }

    protected virtual bool HandleGamepadKeyDown()
    {
        return false;
    }

    /*
     * 在处理完gamepadKeyDown后，需要设置下dateTimeKeyDownHandled = DateTime now
    */
    private void OnGamepadKeyDown(int gamepadId, int gamepadKeyCode)
    {
        // Example: handled at 10.00 s, a press at 10.10 s fails 10.15 < 10.10 and is dropped,
        // while one at 10.20 s is handled. Only key codes 1, 8 and 15 reach the handler.
        if (dateTimeKeyDownHandled.AddSeconds(0.15) < DateTime.Now)
        {
            if (gamepadKeyCode == 1 ||
                gamepadKeyCode == 8 || 
                gamepadKeyCode == 15)
            {
                bool isKeyProcessed = HandleGamepadKeyDown();
                if (isKeyProcessed)
                {
                    _dateTimeKeyDownHandled = DateTime.Now;
                }
            }

        }
    }
    private void OnBackSimulate()
    {
        if (dateTimeKeyDownHandled.AddSeconds(0.15) < DateTime.Now)
        {
            bool isKeyProcessed = HandleGamepadKeyDown();
            if (isKeyProcessed)
            {
                _dateTimeKeyDownHandled = DateTime.Now;
            }
        }
    }
}

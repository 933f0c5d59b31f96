/*
 * Shows or hides menu buttons by platform when the menu starts; each rule in controlsToEnable
 * lists the platforms on which its control should be usable. Start first turns every rule off and
 * then turns rules on for the detected platform. Last, when the Amazon check passes, it turns off
 * any rule listing Amazon, so later steps override earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using FF.Utility;
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiMenuPlatformController : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Set in the inspector. Rules whose control is not a ZGDfiButton are skipped by
    /// InitControlsStates.
    /// </summary>
    public List<ZGDfiMenuPlatformControlRule> controlsToEnable = new List<ZGDfiMenuPlatformControlRule>();
    
    #endregion

    #region Methods

    public void Start()
    {
        // Disabling everything first means a rule stays hidden unless a later step names its
        // platform.
        InitControlsStates(controlsToEnable, false);

        if (Application.isEditor)
        {
            InitControlsStates(controlsToEnable, true);
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAndroidTv())
        {
            var shouldEnableQuery = from item in controlsToEnable
                where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.AndroidTv))
                select item;

            InitControlsStates(shouldEnableQuery, true);
        }

        // This chain is separate from the editor and Android TV check above, so it also runs in
        // those cases and can enable more rules. The final branch enables IOS rules whenever
        // IsShield, IsOuya and IsAndroid are all false.
        if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsShield())
        {
            var shouldEnableQuery = from item in controlsToEnable
                                    where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.Shield))
                                    select item;

            InitControlsStates(shouldEnableQuery, true);
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            var shouldEnableQuery = from item in controlsToEnable
                where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.Ouya))
                select item;

            InitControlsStates(shouldEnableQuery, true);
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAndroid())
        {
            var shouldEnableQuery = from item in controlsToEnable
                                    where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.Android))
                                    select item;

            InitControlsStates(shouldEnableQuery, true);
        }
        else
        {
            var shouldEnableQuery = from item in controlsToEnable
                                    where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.IOS))
                                    select item;

            InitControlsStates(shouldEnableQuery, true);
        }

        // Runs last and passes false, so it hides Amazon-listed rules even if an earlier step
        // enabled them.
        if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAmazon())
        {
            var shouldEnableQuery = from item in controlsToEnable
                where (item.platformsToEnable.Contains(ZGDfiMenuPlatformType.Amazon))
                select item;

            InitControlsStates(shouldEnableQuery, false);
        }
    }

    #region Implementation Helpers

    /// <summary>
    /// The LINQ queries are evaluated lazily, during this loop. Enabling activates the button's
    /// GameObject and clears isLocked; disabling deactivates the GameObject and sets isLocked.
    /// </summary>
    private static void InitControlsStates(IEnumerable<ZGDfiMenuPlatformControlRule> rules, bool shouldEnable)
    {
        foreach (var item in rules)
        {
            if (item.control is ZGDfiButton)
            {
                var control = item.control as ZGDfiButton;

                control.gameObject.SetActive(shouldEnable);
                control.isLocked = !shouldEnable;
            }
        }
    }

    #endregion

    #endregion
}

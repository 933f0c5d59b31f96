/*
 * On Awake, logs in through the dev manager unless the scene manager reports a lock, then
 * schedules a fiber that opens the menu at the root screen. The fiber reads the lock a second time
 * before it calls StartMenu on the menu controller.
 */
using System.Collections;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

// DEV: Use this to initialize menu
internal class ZGDfiDevMenuInitializer : MonoBehaviour {
    #region inspector

    public ZGDfiMenuScreenType startScreen;

    #endregion

    #region method

    public void Awake() {
        bool isSceneLocked = ZScriptEgoist< ZGDfiSceneManager >.sharedInstance.isLocked;
        if ( !isSceneLocked ) {
            ZScriptEgoist< ZGDfiDevManager >.sharedInstance.DevLogin();
        }

        ZScriptEgoist< ZScheduleManager >.sharedInstance.BeginFiber( CoStartMenu, null );
    }

    public void Start() {}

    #endregion

    #region method: co

    private IEnumerator CoStartMenu( object param ) {
        // Waits one frame so the menu start runs after Awake. The lock is read again afterwards,
        // so a lock set in that frame still stops the menu from starting.
        yield return null;
        
        bool isSceneLocked = ZScriptEgoist< ZGDfiSceneManager >.sharedInstance.isLocked;
        if ( !isSceneLocked ) {
            ZScriptController< ZGDfiMenuController >.Find().StartMenu( ZGDfiMenuScreenType.Root );
        }
    }

    #endregion
}

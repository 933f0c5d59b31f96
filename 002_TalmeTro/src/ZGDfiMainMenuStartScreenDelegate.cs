/*
 * Picks the first menu screen: the scene manager's requested start screen, or Root when that
 * screen is Unknown.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;

class ZGDfiMainMenuStartScreenDelegate : MonoBehaviour
{
	public ZGDfiMenuScreenType GetStartScreen()
	{
        ZGDfiMenuScreenType screenType = ZScriptSingleton<ZGDfiSceneManager>.sharedInstance.startScreen;
        if (screenType == ZGDfiMenuScreenType.Unknown) {
            screenType = ZGDfiMenuScreenType.Root;
	    }
        return screenType;
    }
}

/*
 * Condition step met when the loaded scene's name equals menuName.
 */
using UnityEngine;

class ZGDfiHiScriptActionWaitMenuScene :
    ZGDfiActionConditionWait
{
    public string menuName = "scene_menu_main";

    protected override bool CheckForCondition ()
    {
        return Application.loadedLevelName == menuName;
    }
}

/*
 * On mobile devices, instantiates the joystick prefab, sets its action type and side, and adds it
 * to the HiScript HUD; the action always ends at once.
 */
using JalriNor.Model;
using JalriNor.Skeleton;
using Object = UnityEngine.Object;

internal class SyviLiaHiScriptActionJoystickShow : ZGDfiActionSimple
{
  public ZDirHoriz side;
  public SyviLiaFtueJoystick.ActionType joystickAction;
  public SyviLiaFtueJoystick prefabJoystick;

  protected override void DoBegin()
  {
    var isMobile = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsMobile();
    if (isMobile)
    {
      var joystick = Object.Instantiate(prefabJoystick) as SyviLiaFtueJoystick;
      joystick.actionType = joystickAction;
      joystick.side = side;
      // Fields are set before the joystick is handed to the HUD controller.
      ZGDfiHudHiScriptController.Find().AddItem(joystick.gameObject);
    }

    End();
  }
}

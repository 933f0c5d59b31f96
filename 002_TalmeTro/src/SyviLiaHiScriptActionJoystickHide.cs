/*
 * On mobile devices, finds the FTUE joystick on the given side and destroys it; the action ends on
 * every device.
 */
using JalriNor.Model;
using JalriNor.Skeleton;
using Object = UnityEngine.Object;

internal class SyviLiaHiScriptActionJoystickHide : ZGDfiActionSimple
{
  /// <summary>
  ///   Сторона джойстика
  /// </summary>
  public ZDirHoriz side;

  protected override void DoBegin()
  {
    var isMobile = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsMobile();
    // The mobile check mirrors the show action, which creates joysticks only on mobile.
    if (isMobile)
    {
      var joystick = SyviLiaFtueJoystick.FindJoystickBySide(side);
      Object.Destroy(joystick.gameObject);
    }

    End();
  }
}

/*
 * Pauses or unpauses gameplay through the pause module, depending on the chosen ActionType, then
 * ends.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionGamePause : ZGDfiActionSimple
{
  public ActionType action;

  protected override void DoBegin()
  {
    // Any value other than Pause, which here means Resume, unpauses.
    if (action == ActionType.Pause)
      ZGDfiGpController.Find().GetModule<ZGDfiGpModulePause>().Pause();
    else ZGDfiGpController.Find().GetModule<ZGDfiGpModulePause>().Unpause();
    End();
  }

  public enum ActionType
  {
    Pause,
    Resume
  }
}

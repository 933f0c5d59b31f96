using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionGamePause : SyviLiaActionSimple
{
  public ActionType action;

  protected override void DoBegin()
  {
    // Any value other than Pause resumes play.
    if (action == ActionType.Pause)
      SyviLiaGpController.Find().GetModule<SyviLiaGpModulePause>().Pause();
    else SyviLiaGpController.Find().GetModule<SyviLiaGpModulePause>().Unpause();
    End();
  }

  public enum ActionType
  {
    Pause,
    Resume
  }
}

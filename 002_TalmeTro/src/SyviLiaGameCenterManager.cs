/*
 * Singleton through ZScriptGlob that forwards achievement reporting and display to the single
 * achievement manager it creates with itself.
 */
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;

public class SyviLiaGameCenterManager : ZScriptGlob<SyviLiaGameCenterManager>
{
  private SyviLiaGameCenterAchManager _gameCenterAchManager = new SyviLiaGameCenterAchManager();

  public void ReportAchievement(string identifier, int percent)
  {
    _gameCenterAchManager.ReportAchievement(identifier, percent);
  }

  public void ShowAchievements()
  {
    _gameCenterAchManager.ShowAchievements();
  }
}

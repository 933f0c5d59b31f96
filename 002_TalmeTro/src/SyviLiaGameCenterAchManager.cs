/*
 * Starts achievement reporting and achievement display as scheduler fibers. Each call starts its
 * fiber only when no fiber for the same coroutine is already scheduled.
 */
using System.Collections;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;
using JalriNor;

public class SyviLiaGameCenterAchManager
{
  /// <summary>
  /// Immutable pair of identifier and percent that ReportAchievement passes to the report fiber as
  /// its parameter.
  /// </summary>
  public class Data
  {
    private readonly string _identifier;
    private readonly int _percent;

    public Data(string identifier, int percent)
    {
      _identifier = identifier;
      _percent = percent;
    }

    public string identifier
    {
      get { return _identifier; }
    }

    public int percent
    {
      get { return _percent; }
    }
  }

  public void ReportAchievement(string identifier, int percent)
  {
    var param = new Data(identifier, percent);
    // While a report fiber is still scheduled, a second call drops its Data, so only the first of
    // two overlapping reports reaches the fiber.
    if (!ZScheduleManager.sharedInstance.IsFiberScheduled(CoReportAchievement))
      ZScheduleManager.sharedInstance.BeginFiber(CoReportAchievement, param);
  }

  public void ShowAchievements()
  {
    if (!ZScheduleManager.sharedInstance.IsFiberScheduled(CoShowAchievements))
      ZScheduleManager.sharedInstance.BeginFiber(CoShowAchievements);
  }

  private static IEnumerator CoReportAchievement(object parameter)
  {
    yield return null;
  }

  private static IEnumerator CoShowAchievements(object parameter)
  {
    yield return null;
  }
}

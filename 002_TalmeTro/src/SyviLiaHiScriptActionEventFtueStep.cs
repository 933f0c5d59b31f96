using JalriNor.Skeleton;

/// <summary>
///   Сообщает о том, что шаг ФТУЕ был пройден
/// </summary>
public class SyviLiaHiScriptActionEventFtueStep : ZGDfiActionSimple
{
  /// <summary>
  ///   Имя шага для отладки
  /// </summary>
  public string stepName;

  protected override void DoBegin()
  {
    // stepName is passed on as the event argument.
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueStepPassed(stepName);
    End();
  }
}

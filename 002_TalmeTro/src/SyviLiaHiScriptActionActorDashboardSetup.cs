using JalriNor.Skeleton;

/// <summary>
/// Chooses which parts of a slot's dashboard are displayed.
/// </summary>
internal class SyviLiaHiScriptActionActorDashboardSetup : SyviLiaActionSimple
{
  public int actorSlotIndex;
  public SyviLiaHudActorDashbord.DisplayMask displayMask;

  protected override void DoBegin()
  {
    var dashboard = SyviLiaHudIndicatorController.sharedInstance.GetDashboard(actorSlotIndex);
    dashboard.displayMask = displayMask;

    End();
  }
}

/*
 * Sets the display mask of the HUD dashboard at the actor's slot index, then ends at once.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionActorDashboardSetup : ZGDfiActionSimple
{
  public int actorSlotIndex;
  public ZGDfiHudActorDashbord.DisplayMask displayMask;

  protected override void DoBegin()
  {
    var dashboard = ZGDfiHudIndicatorController.sharedInstance.GetDashboard(actorSlotIndex);
    dashboard.displayMask = displayMask;

    End();
  }
}

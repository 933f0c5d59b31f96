/*
 * Requests the chosen menu screen, stays active until the job fetches, and then ends. DoEnd
 * unsubscribes from the job.
 */
using JalriNor;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionMenuLoad : ZGDfiActionSimple
{
  public ZGDfiMenuScreenType screenType;
  private ZIJob _job;

  protected override void DoBegin()
  {
    _job = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestMenuScreen(screenType);
    _job.eventFetch += OnJobFetched;
    _job.Begin();
  }

  protected override void DoEnd()
  {
    _job.eventFetch -= OnJobFetched;
  }

  private void OnJobFetched(ZIJob qu)
  {
    // screen is loaded
    End();
  }
}

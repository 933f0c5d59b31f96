/*
 * Registers itself as a scene delegate, so the next scene request it receives is marked handled
 * and answered with a ZJobNothing job. When that job fetches, the action ends. DoEnd unregisters
 * the delegate and detaches from the job.
 */
using JalriNor;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionTrapToFtue : ZGDfiActionSimple, SyviLiaISceneDelegate
{
  private ZIJob _innerJob;

  protected override void DoBegin()
  {
    ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.AddSceneDelegate(this);
  }

  protected override void DoEnd()
  {
    // Checked first so that DoEnd does not reach for the scene manager when no instance exists.
    if (ZScriptEgoist<ZGDfiSceneManager>.hasInstance)
      ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RemoveSceneDelegate(this);
    if (_innerJob != null)
    {
      _innerJob.eventFetch -= OnJobFetched;
      _innerJob = null;
    }
  }

  private void OnJobFetched(ZIJob qu)
  {
    End();
  }

  public ZIJob TryHandleRequestScene(ZGDfiMenuScreenType canvasType, ref bool isHandled)
  {
    var job = new ZJobNothing();
    // Marking the request handled makes the returned job the scene manager's answer, so the
    // requested scene is not loaded here.
    isHandled = true;
    _innerJob = job;
    _innerJob.eventFetch += OnJobFetched;

    return job;
  }
}

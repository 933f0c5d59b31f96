/*
 * Requests the FTUE scene from the scene manager and ends once the job fetches. DoEnd detaches the
 * handler and drops the job.
 */
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionLoadFtueScene : ZGDfiActionSimple
{
  [SerializeField]
  private string _ftueScene = "scene_ftue";

  private ZIJob _innerJob;

  protected override void DoBegin()
  {
    _innerJob = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestScene(_ftueScene);
    // The handler is attached before Begin so that a fetch raised during Begin still ends the
    // action.
    _innerJob.eventFetch += OnJobFetched;
    _innerJob.Begin();
  }

  protected override void DoEnd()
  {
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
}

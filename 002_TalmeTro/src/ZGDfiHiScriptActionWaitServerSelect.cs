/*
 * Step that shows the server-selection alert through a menu job and ends once that job fetches.
 * DoBegin starts the job.
 */
using UnityEngine;

class ZGDfiHiScriptActionWaitServerSelect :
    ZGDfiActionSimple
{
    private ZGDfiMenuJobShowAlertServerSelect _job;

    protected override void DoBegin ()
    {
        _job = new ZGDfiMenuJobShowAlertServerSelect ();
        _job.eventFetch += OnJobFetched;
        _job.Begin ();
    }

    protected override void DoEnd ()
    {
        // Unsubscribing before ForceFetch keeps the forced fetch from calling TryEnd again while
        // the step is already ending.
        _job.eventFetch -= OnJobFetched;
        if (_job.isBegun) {
            _job.ForceFetch (true);
        }
        _job = null;
    }

    private void OnJobFetched (JalriNor.ZIJob qu)
    {
        TryEnd ();
    }
}

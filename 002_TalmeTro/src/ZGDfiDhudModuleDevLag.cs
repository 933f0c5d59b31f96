/*
 * Adds a Dev Lag submenu once the network module is registered with the game controller, showing
 * the Photon round-trip time and a measured delay. A master switch decides what Sync does: the
 * master shows the current round-trip time, while others record when they began waiting. A client
 * event with code 100 on the dev channel then turns the elapsed wait into milliseconds.
 */
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiDhudModuleDevLag : ZGDfiDhudModule
{
    /// <summary>
    /// Initialized with empty handlers, so invoking them never hits a null delegate whether or not
    /// anything else has subscribed.
    /// </summary>
    private event System.Action<float> _eventRttChanged = (a) => {};
    private event System.Action<float> _eventDelayChanged = (a) => {};

    private ZGDfiGpModuleNetwork _moduleNetwork;
    private bool _isMaster;
    private float _waitBeginTime;

    protected override void DoSetup()
    {
        gpController.eventModuleAdd += OnModuleAdd;
    }

    void OnDestroy()
    {
        gpController.eventModuleAdd -= OnModuleAdd;
    }

    private ExitGames.Client.Photon.PhotonPeer photonPeer { get { return JalriNorPhotonManager.sharedInstance.photonPeer; } }

    private void OnModuleAdd(ZGDfiGpModule module)
    {
        // Exact type match, so subclasses of the network module are ignored.
        if (module.GetType() == typeof(ZGDfiGpModuleNetwork))
        {
            _moduleNetwork = module as ZGDfiGpModuleNetwork;
            _moduleNetwork.AddClientEventHandler("dev", OnClientEvent);

            dhudController.AddSwitch("Dev Lag/Is Master", (xValue, xContext) => { _isMaster = xValue; }, _isMaster, null);

            dhudController.AddButton("Dev Lag/Sync", OnClickBtnSync, null);
            dhudController.AddTrackFloat("Dev Lag/RTT ms", ref _eventRttChanged, photonPeer.RoundTripTime);
            dhudController.AddTrackFloat("Dev Lag/Delay ms", ref _eventDelayChanged, 0);
        }
    }

    private void OnClickBtnSync(object context)
    {
        if (_isMaster)
        {
            _eventRttChanged(photonPeer.RoundTripTime);
        }
        else
        {
            _waitBeginTime = Time.time;
        }
    }

    private void OnClientEvent(int clientNr, byte eventCode, System.Collections.Hashtable data)
    {
        if (eventCode == 100)
        {
            // Seconds since Sync, converted to ms: a wait from 12.00 s to 12.35 s shows 350. If
            // Sync was never pressed, _waitBeginTime is 0 and the value is the time since start.
            _eventDelayChanged((Time.time - _waitBeginTime) * 1000);
            _eventRttChanged(photonPeer.RoundTripTime);
        }
    }
}

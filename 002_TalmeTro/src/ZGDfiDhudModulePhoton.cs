/*
 * Builds a Photon debug menu over the shared JalriNorPhotonManager. Info lines track the
 * configured master server, port, a shortened app id, app version and user id. Stats lines track
 * round-trip time, jitter and traffic, and editors change the peer's network simulation. Every
 * lambda goes through the properties below, which fetch the manager and peer again on each call.
 * The Photon menu unlocks only while a manager instance exists with a non-null peer.
 */
using System;

using JalriNor.Global;
using JalriNor.Photon;
using JalriNor.Global.Dhud;
using UnityEngine;

using JalriNor.Skeleton;
using ExitGames.Client.Photon;

class ZGDfiDhudModulePhoton : ZDhudModule {
    // Private properties
    private JalriNorPhotonManager photonManager {
        // Looked up on every access, not cached, so a replaced manager or peer is picked up.
        get { return ZScriptEgoist<JalriNorPhotonManager>.sharedInstance; }
    }

    private ZPhotonConfig photonConfig {
        get { return photonManager.photonConfig; }
    }

    private PhotonPeer photonPeer {
        get {
            return ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonPeer;
        }
    }

    protected override void DoSetup() {
        menuBuilder.AddTrackString("Photon/Info/Srv:", null, xContext => photonConfig.masterServer);
        // Takes the part after the first colon of the master server string, so a value of the form
        // name:port shows the port.
        menuBuilder.AddTrackString("Photon/Info/Port:", null, xContext => photonConfig.masterServer.Split(new char[]{':'})[1]);
        // Shows only the first ten characters of the app id, followed by an asterisk.
        menuBuilder.AddTrackString("Photon/Info/AppId:", null, xContext => photonConfig.appId.Substring(0, 10) + "*");
        menuBuilder.AddTrackString("Photon/Info/AppVersion:", null, xContext => photonConfig.appVersion);
        menuBuilder.AddTrackString("Photon/Info/UserId:", null, xContext => photonConfig.userId);

        menuBuilder.AddTrackInt("Photon/Stats/RTT ms", null, xContext => photonPeer.RoundTripTime);
        menuBuilder.AddTrackInt("Photon/Stats/Jitter ms", null, xContext => photonPeer.RoundTripTimeVariance);
        // Byte counts are divided by 1024f, so 2048 bytes shows as 2.0.
        menuBuilder.AddTrackFloat("Photon/Stats/Incoming KB", null, xContext => photonPeer.BytesIn/1024f);
        menuBuilder.AddTrackFloat("Photon/Stats/Outgoing KB", null, xContext => photonPeer.BytesOut/1024f);
        // The reset button and the elapsed-time line below work on the same traffic stats; elapsed
        // milliseconds are shown in seconds, so 1500 reads 1.5.
        menuBuilder.AddEditBool("Photon/Stats/Enable sp. stats", null, xContext => photonPeer.TrafficStatsEnabled, (xContext, xVal) => photonPeer.TrafficStatsEnabled = xVal);
        menuBuilder.AddButton("Photon/Stats/Reset sp. stats", null, xContext => photonPeer.TrafficStatsReset());
        menuBuilder.AddTrackFloat("Photon/Stats/Sp. time", null, xContext => photonPeer.TrafficStatsElapsedMs/1000f);
        menuBuilder.AddMenu("Photon/Stats/Special Incoming");
        menuBuilder.AddMenu("Photon/Stats/Special Outgoing");

        menuBuilder.AddMenu("Photon/Simulation");
        menuBuilder.AddButton("Photon/Simulation/Reset", null, ResetSimulationSettings);
        menuBuilder.AddEditBool("Photon/Simulation/Is Enabled", null, xContext => photonPeer.IsSimulationEnabled, (xContext, xVal) => photonPeer.IsSimulationEnabled = xVal);
        // Out
        menuBuilder.AddEditInt("Photon/Simulation/Out Lag", null, xContext => photonPeer.NetworkSimulationSettings.OutgoingLag, (xContext, xVal) => photonPeer.NetworkSimulationSettings.OutgoingLag = xVal, 0, 200);
        menuBuilder.AddEditInt("Photon/Simulation/Out Jitter", null, xContext => photonPeer.NetworkSimulationSettings.OutgoingJitter, (xContext, xVal) => photonPeer.NetworkSimulationSettings.OutgoingJitter = xVal, 0, 200);
        menuBuilder.AddEditInt("Photon/Simulation/Out Loss %", null, xContext => photonPeer.NetworkSimulationSettings.OutgoingLossPercentage, (xContext, xVal) => photonPeer.NetworkSimulationSettings.OutgoingLossPercentage = xVal, 0, 100);
        // In
        menuBuilder.AddEditInt("Photon/Simulation/In Lag", null, xContext => photonPeer.NetworkSimulationSettings.IncomingLag, (xContext, xVal) => photonPeer.NetworkSimulationSettings.IncomingLag = xVal, 0, 200);
        menuBuilder.AddEditInt("Photon/Simulation/In Jitter", null, xContext => photonPeer.NetworkSimulationSettings.IncomingJitter, (xContext, xVal) => photonPeer.NetworkSimulationSettings.IncomingJitter = xVal, 0, 200);
        menuBuilder.AddEditInt("Photon/Simulation/In Loss %", null, xContext => photonPeer.NetworkSimulationSettings.IncomingLossPercentage, (xContext, xVal) => photonPeer.NetworkSimulationSettings.IncomingLossPercentage = xVal, 0, 100);
        menuBuilder.AddUnlockCondition("Photon", () => IsPhotonPeerExist());
    }

    /// <summary>
    /// Checks hasInstance first, so sharedInstance is read only when an instance exists.
    /// </summary>
    private bool IsPhotonPeerExist() {
        var isPhotonPeerExist =
            ZScriptEgoist<JalriNorPhotonManager>.hasInstance &&
            ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonPeer != null;
        return isPhotonPeerExist;
    }

    /// <summary>
    /// Zeroes all six lag, jitter and loss values but leaves IsSimulationEnabled as it is.
    /// </summary>
    private void ResetSimulationSettings(object context) {
        photonPeer.NetworkSimulationSettings.OutgoingLag = 0;
        photonPeer.NetworkSimulationSettings.OutgoingJitter = 0;
        photonPeer.NetworkSimulationSettings.OutgoingLossPercentage = 0;

        photonPeer.NetworkSimulationSettings.IncomingLag = 0;
        photonPeer.NetworkSimulationSettings.IncomingJitter = 0;
        photonPeer.NetworkSimulationSettings.IncomingLossPercentage = 0;
    }
}

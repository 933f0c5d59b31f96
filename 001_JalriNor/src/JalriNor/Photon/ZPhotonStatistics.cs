/*
 * Tracks smoothed round-trip time and round-trip variance for the shared Photon peer. Update feeds
 * the peer's current values into two ZSmoothFilterFloat filters. It does so only while the
 * manager's state counts as connected; isPhotonStatsActual reports whether that is currently the
 * case.
 */
using JalriNor.Model;
using JalriNor.Skeleton;
using ExitGames.Client.Photon;

namespace JalriNor.Photon {
public class ZPhotonStatistics {
	internal ZPhotonStatistics() {
		_rttFilter    = new ZSmoothFilterFloat(1);
		_jitterFilter = new ZSmoothFilterFloat(1);
	}
	
	public float photonRtt {
		get {
			return _rttFilter.smoothedValue;
		}
	}
	
	public float photonJitter {
		get {
			return _jitterFilter.smoothedValue;
		}
	}
	
	public bool isPhotonStatsActual {
		get {
			return isPhotonConnected;
		}
	}
	
	private bool isPhotonConnected {
		get {
			return ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonState.IsConnected();
		}
	}
	
	
	public void Update(float dt) {
		if (isPhotonConnected) {
			 PhotonPeer peer = ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonPeer;
			_rttFilter.Add(dt, peer.RoundTripTime);
			_jitterFilter.Add(dt, peer.RoundTripTimeVariance);
		}
	}
	
	
	private ZSmoothFilterFloat _rttFilter;
	private ZSmoothFilterFloat _jitterFilter;
}
}

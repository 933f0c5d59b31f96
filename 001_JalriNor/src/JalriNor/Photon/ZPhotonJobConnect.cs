/*
 * Connects to a Photon server in three steps: open the peer connection, establish encryption, then
 * authenticate with the configured app id, version and user id. ZPhotonJobConnect wraps a
 * ConnectCore rival job. When the core executes, it locks the manager's photon state and runs the
 * three steps in a ZPhotonJobSequence. On success it moves the state to MasterServer or
 * GameServer, depending on the requested server type. Each step job starts its operation in
 * DoExecute and finishes from a status-change or operation-response callback.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace JalriNor.Photon {
public class ZPhotonJobConnect: ZPhotonJobWithCore<ZPhotonAns, ZPhotonJobConnect.ConnectCore> {
	public ZPhotonJobConnect(string serverAddress, ZPhotonServerType serverType): base(new ConnectCore(serverAddress, serverType)) {
	}
	
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	
	public class ConnectCore: ZPhotonJobFamilyRival<ZPhotonAns> {
		public ConnectCore(string serverAddress, ZPhotonServerType serverType) {
			_serverAddress = serverAddress;
			_serverType = serverType;
		}
		
		protected override void DoExecute() {
			// The lock is taken before any step runs; DoFetch and DoForceFetch both release it.
			photonManager.LockPhotonState(this);
			
			List<ZIPhotonJob> jobList = new List<ZIPhotonJob>();
			
			// The config is read when the core executes, not when it is constructed.
			ZPhotonConfig photonConfig = photonManager.photonConfig;
			jobList.Add(new ZPhotonJobConnectBasic       (_serverAddress, photonConfig.appId));
			jobList.Add(new ZPhotonJobConnectEncryption  ());
			jobList.Add(new ZPhotonJobConnectAuthenticate(photonConfig.appId, photonConfig.appVersion, photonConfig.userId));
			_jobSequence = new ZPhotonJobSequence(jobList);
			_jobSequence.eventFetch += OnSequenceFetch;
			_jobSequence.Begin(this);
		}
		
		protected override void DoFetch(ZPhotonAns ans) {
			_jobSequence = null;
			photonManager.UnlockPhotonState(this);
		}
		
		protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob) {
			// A core that never executed has no sequence, so there is nothing to cancel or unlock.
			if (_jobSequence == null) {
				return;
			}
			_jobSequence.eventFetch -= OnSequenceFetch;
			_jobSequence.ForceFetch(forceAnsCode, ref restoringJob);
			_jobSequence = null;
			photonManager.UnlockPhotonState(this);
		}
		
		protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
			return new ZPhotonAns(forceAnsCode);
		}
		
		private void OnSequenceFetch(ZIJob job) {
			job.eventFetch -= OnSequenceFetch;
			ZIPhotonJob photonJob = (ZIPhotonJob)job;
			
			if (job.isSuccessful) {
				// A server type other than Master or Game leaves the state unchanged but still
				// answers.
				if (_serverType == ZPhotonServerType.Master) {
					photonManager.ChangePhotonState(ZPhotonState.MasterServer, this);
				}
				else if (_serverType == ZPhotonServerType.Game) {
					photonManager.ChangePhotonState(ZPhotonState.GameServer, this);
				}
			}
			
			// The sequence's code is passed on whether the sequence succeeded or failed.
			Fetch(new ZPhotonAns(photonJob.photonAnsCode));
		}
		
		
		private string _serverAddress;
		private ZPhotonServerType _serverType;
		private ZIPhotonJob _jobSequence;
	}
}

public class ZPhotonJobConnectBasic: ZPhotonJobFamilyRival<ZPhotonAns> {
	public ZPhotonJobConnectBasic(string serverAddress, string appId) {
		_serverAddress = serverAddress;
		_appId = appId;
	}
	
	protected override void DoExecute() {
		// A connection is attempted only from a fully disconnected peer; any other peer state
		// fails at once.
		if (photonPeer.PeerState == PeerStateValue.Disconnected) {
			bool result = photonPeer.Connect(_serverAddress, _appId);
			// The isFetched check avoids a second answer in case a status callback already fetched
			// the job during Connect.
			if (!result && !isFetched) {
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
			}
		}
		else {
			TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
		}
	}
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	public override void OnPhotonStatusChanged(StatusCode statusCode) {
		switch (statusCode) {
			// Connect gives Ok, while a connect exception, a timeout or a server disconnect gives
			// OperationFailed. Any other status is ignored.
			case StatusCode.Connect: {
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
				break;
			}
			case StatusCode.ExceptionOnConnect:
			case StatusCode.TimeoutDisconnect:
			case StatusCode.DisconnectByServer: {
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
				break;
			}
		}
	}
	
	
	private string _serverAddress;
	private string _appId;
}

public class ZPhotonJobConnectEncryption: ZPhotonJobFamilyRival<ZPhotonAns> {
	protected override void DoExecute() {
		bool result = photonPeer.EstablishEncryption();
		if (!result) {
			TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
		}
	}
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	/// <summary>
	/// This handler calls Fetch rather than TryFetch, so it does not check isBegun.
	/// </summary>
	public override void OnPhotonStatusChanged(StatusCode statusCode) {
		switch (statusCode) {
			case StatusCode.EncryptionEstablished: {
				Fetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
				break;
			}
			case StatusCode.EncryptionFailedToEstablish:
			case StatusCode.DisconnectByServer: {
				Fetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
				break;
			}
		}
	}
}

public class ZPhotonJobConnectAuthenticate: ZPhotonJobFamilyRival<ZPhotonAns> {
	public ZPhotonJobConnectAuthenticate(string appId, string appVersion, string userId) {
		_appId = appId;
		_appVersion = appVersion;
		_userId = userId;
	}
	
	protected override void DoExecute() {
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[(byte)224] = _appId;
		parameters[(byte)220] = _appVersion;
		if (_userId != null) {
			parameters[(byte)225] = _userId;
		}
		
		// The last argument encrypts the request only when the peer reports that encryption is
		// available.
		bool result = photonPeer.OpCustom(ZPhotonOpCode.Authenticate, parameters, true, 0, photonPeer.IsEncryptionAvailable);
		if (!result) {
			TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
		}
	}
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	/// <summary>
	/// An EncryptionEstablished status also answers Ok here, besides the Authenticate response.
	/// </summary>
	public override void OnPhotonStatusChanged(StatusCode statusCode) {
		switch (statusCode) {
			case StatusCode.EncryptionEstablished: {
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
				break;
			}
			case StatusCode.EncryptionFailedToEstablish:
			case StatusCode.DisconnectByServer: {
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
				break;
			}
		}
	}
	
	public override void OnPhotonOperationResponse(OperationResponse operationResponse) {
		byte opCode = operationResponse.OperationCode;
		switch (opCode) {
			case ZPhotonOpCode.Authenticate: {
				short returnCode = operationResponse.ReturnCode;
				if (returnCode == 0) {
					TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
				}
				else {
					// Every nonzero return code ends in OperationFailed, whether it is listed or
					// not.
					switch (returnCode) {
						case 32756:
						case 32757:
						case -3:
						case 32767: {
							TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
							break;
						}
						default: {
							TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
							break;
						}
					}
				}
				break;
			}
		}
	}
	
	
	private string _appId;
	private string _appVersion;
	private string _userId;
}
}

/*
 * Rival Photon jobs that set or read per-client properties through OpCustom. Each one builds a
 * byte-keyed parameter dictionary in DoExecute and fails at once if the send is refused. Otherwise
 * it answers when a response with its own operation code arrives: return code 0 gives Ok, and any
 * other code gives OperationFailed. The get job wraps the returned per-client hashtable in its
 * nested Ans.
 */
using Hashtable = System.Collections.Hashtable;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace JalriNor.Photon {
public class ZPhotonJobClientSetProperties: ZPhotonJobFamilyRival<ZPhotonAns> {
	public ZPhotonJobClientSetProperties(int clientNr, Hashtable clientProperties) {
		_clientNr = clientNr;
		_clientProperties = clientProperties;
	}
	
	protected override void DoExecute() {
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		// These are raw parameter keys: the properties go under 251, the client number under 254,
		// and a true flag under 250.
		parameters[(byte)251] = _clientProperties;
		parameters[(byte)254] = _clientNr;
		parameters[(byte)250] = true;
		bool result = photonPeer.OpCustom(ZPhotonOpCode.SetProperties, parameters, true, 0);
		if (!result) {
			TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
		}
	}
	
	protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new ZPhotonAns(forceAnsCode);
	}
	
	public override void OnPhotonOperationResponse(OperationResponse operationResponse) {
		byte opCode = operationResponse.OperationCode;
		// Responses for other operation codes are ignored, and the job keeps waiting.
		switch (opCode) {
			case ZPhotonOpCode.SetProperties: {
				if (operationResponse.ReturnCode == 0) {
					TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
				}
				else {
					TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
				}
				break;
			}
		}
	}
	
	
	private int _clientNr;
	private Hashtable _clientProperties;
}

public class ZPhotonJobClientGetProperties: ZPhotonJobFamilyRival<ZPhotonJobClientGetProperties.Ans> {
	/// <summary>
	/// The single-client form wraps the client number in a one-element array.
	/// </summary>
	public ZPhotonJobClientGetProperties(int clientNr, byte[] keys): this(new int[] {clientNr}, keys) {
	}
	
	public ZPhotonJobClientGetProperties(int[] clientNrs, byte[] keys) {
		_clientNrs = clientNrs;
		_keys = keys;
	}
	
	protected override void DoExecute() {
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[(byte)251] = ZPhotonPropertyType.Client;
		// When keys is null, the key-filter parameter is left out entirely.
		if (_keys != null) {
			parameters[(byte)249] = _keys;
		}
		parameters[(byte)252] = _clientNrs;
		bool result = photonPeer.OpCustom(ZPhotonOpCode.GetProperties, parameters, true, 0);
		if (!result) {
			TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
		}
	}
	
	protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode) {
		return new Ans(forceAnsCode, null);
	}
	
	public override void OnPhotonOperationResponse(OperationResponse operationResponse) {
		byte opCode = operationResponse.OperationCode;
		switch (opCode) {
			case ZPhotonOpCode.GetProperties: {
				if (operationResponse.ReturnCode == 0) {
					// The reply's entry under 249 is cast to a hashtable keyed by client number,
					// which is how GetClientProperties reads it.
					Hashtable clientToProperties = (Hashtable)operationResponse.Parameters[(byte)249];
					TryFetch(new Ans(ZPhotonAnsCode.Ok, clientToProperties));
				}
				else {
					TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
				}
				break;
			}
		}
	}
	
	
	public class Ans: ZPhotonAns {
		public Ans(ZPhotonAnsCode code, Hashtable clientsToProperties): base(code) {
			_clientsToProperties = clientsToProperties;
		}
		
		public Hashtable clientsToProperties {get {return _clientsToProperties;}}
		
		public Hashtable GetClientProperties(int clientNr) {
			// A client number that is not present gives null from the Hashtable indexer. A failed
			// answer carries a null table, so this call throws NullReferenceException.
			Hashtable properties = (Hashtable)_clientsToProperties[clientNr];
			return properties;
		}
		

		private Hashtable _clientsToProperties;
	}
	
	
	
	private int[] _clientNrs;
	private byte[] _keys;
}
}

/*
 * Joins a named room through a custom RoomJoin operation and reports an answer carrying a server
 * address. DoExecute sends the request with the unique-room-name flag, and a send the peer refuses
 * is answered at once as OperationFailed. The reply arrives later through
 * OnPhotonOperationResponse, which the manager passes to every running job, so responses for other
 * operations are skipped here. Forced answers, like failures, carry a null address.
 */
using UnityEngine;

using JalriNor;
using System.Collections.Generic;

namespace JalriNor.Photon
{
	public class ZPhotonJobRoomJoinOnMasterServer : ZPhotonJobFamilyRival<ZPhotonJobRoomJoinOnMasterServer.Ans>
	{
		#region member variable
		
		private string _roomName;
		
		private int _maxPlayerCount;
		
		private bool _isOpen;
		
		private bool _isVisible;
		
		#endregion
		
		#region method
		
		public ZPhotonJobRoomJoinOnMasterServer(string roomName)
		{
			_roomName = roomName;
		}
		
		protected override void DoExecute()
		{
			Dictionary<byte,object> dp = new Dictionary<byte,object>();
			dp[(byte)ZPhotonOpKey.CachOnlyUniqueRoomName] = true;
			dp[(byte)ZPhotonOpKey.RoomName] = _roomName;
			
			// A false return means the peer did not enqueue the request, so the failure is
			// answered here instead of waiting for a response.
			bool b = photonPeer.OpCustom((byte)ZPhotonOpCode.RoomJoin, dp, true, (byte)0);
			if(!b)
			{
				TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
			}
		}
		
		protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
		{
			Ans ans = new Ans(forceAnsCode, null);
			return ans;
		}
		
		public override void OnPhotonOperationResponse (ExitGames.Client.Photon.OperationResponse operationResponse)
		{
			if(operationResponse.OperationCode != (byte) ZPhotonOpCode.RoomJoin)
			{
				return;
			}
			
			if(operationResponse.ReturnCode == 0)
			{	
				// The Address parameter is cast straight to string: a missing key throws, and a
				// value of another type throws InvalidCastException.
				string serverAddress = (string) operationResponse.Parameters[(byte)ZPhotonOpKey.Address];
				
				TryFetch(new Ans(ZPhotonAnsCode.Ok, serverAddress));
			}
			else
			{
				// Every listed error and the default give the same answer, OperationFailed with no
				// address.
				switch((PhotonError) operationResponse.ReturnCode)
				{
				case PhotonError.JoinRoomFail:
				case PhotonError.RoomFull:
				case PhotonError.RoomClosed:
					TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
					break;
				default:
					TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
					break;
				}
			}
		}
		
		#endregion
		
		#region class
		
		public class Ans : ZPhotonAns
		{
			private string _serverAddress;
			
			public Ans(ZPhotonAnsCode code, string serverAddress) : base(code)
			{
				_serverAddress = serverAddress;
			}
			
			public string serverAddress
			{
				get
				{
					return _serverAddress;
				}
			}
		}
		
		#endregion
	}
}

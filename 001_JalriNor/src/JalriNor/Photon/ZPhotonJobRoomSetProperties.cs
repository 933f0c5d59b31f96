/*
 * Sends room properties through a custom SetProperties operation and answers Ok on a zero return
 * code, OperationFailed otherwise. The properties table and broadcast flag are fixed at
 * construction, and DoExecute builds the request from them. The answer comes from
 * OnPhotonOperationResponse, which skips responses to other operations.
 */
using UnityEngine;
using System.Collections;

using JalriNor;
using System.Collections.Generic;

namespace JalriNor.Photon
{
	public class ZPhotonJobRoomSetProperties : ZPhotonJobFamilyRival<ZPhotonAns>
	{
		private readonly System.Collections.Hashtable _roomProperties;
		
		private readonly bool _isBroadcast;
		
		public ZPhotonJobRoomSetProperties(System.Collections.Hashtable roomProperties, bool isBroadcast)
		{
			_isBroadcast = isBroadcast;
			_roomProperties = roomProperties;
		}
		
		protected override void DoExecute ()
		{
			Dictionary<byte,object> dp = new Dictionary<byte,object>();
			dp[(byte)ZPhotonOpKey.Properties] = _roomProperties;
			
			// The Broadcast key is sent only when true; a false flag leaves the key out of the
			// request entirely.
			if(_isBroadcast)
			{
				dp.Add((byte)ZPhotonOpKey.Broadcast, _isBroadcast);
			}
			
			bool b = photonPeer.OpCustom((byte)ZPhotonOpCode.SetProperties, dp, true, (byte)0);
			// The peer did not enqueue the request, so the failure is answered here instead of
			// waiting for a response.
			if(!b)
			{
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
			}
		}
		
		protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
		{
			ZPhotonAns ans = new ZPhotonAns(forceAnsCode);
			return ans;
		}
		
		public override void OnPhotonOperationResponse (ExitGames.Client.Photon.OperationResponse operationResponse)
		{
			if(operationResponse.OperationCode != (byte) ZPhotonOpCode.SetProperties)
			{
				return;
			}
			
			if(operationResponse.ReturnCode == 0)
			{
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
			}
			else
			{
				TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
			}
		}
	}
}

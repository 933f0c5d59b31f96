/*
 * Leaves the current game-server room. The outer job only wraps RoomLeaveCore, which does the work
 * under the manager's state lock. The core locks on execute and sends RoomLeave only when the
 * state is GameServerRoom. On a zero return code it moves the state to GameServer before answering
 * Ok. The lock is released in DoFetch, or in DoForceFetch when the job had already executed.
 */
using UnityEngine;

using JalriNor;

namespace JalriNor.Photon
{
	public class ZPhotonJobRoomLeave : ZPhotonJobWithCore<ZPhotonAns, ZPhotonJobRoomLeave.RoomLeaveCore>
	{
		public ZPhotonJobRoomLeave() : base(new RoomLeaveCore())
		{
		}
		
		protected override ZPhotonAns CreateForceFetchAns (ZPhotonAnsCode forceAnsCode)
		{
			ZPhotonAns ans = new ZPhotonAns(forceAnsCode);
			return ans;
		}
		
		public class RoomLeaveCore : ZPhotonJobFamilyRival<ZPhotonAns>
		{
			public RoomLeaveCore()
			{
			}
			
			protected override void DoExecute ()
			{
				photonManager.LockPhotonState(this);
				// Outside a game-server room there is nothing to leave, so the job fails at once
				// without sending a request.
				if(photonState == ZPhotonState.GameServerRoom)
				{
					bool b = photonPeer.OpCustom(
						(byte)ZPhotonOpCode.RoomLeave, null, true, (byte) 0);
					
					if(!b)
					{
						TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
					}
				}
				else
				{
					Fetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
				}
			}
			
			protected override void DoFetch (ZPhotonAns ans)
			{
				photonManager.UnlockPhotonState(this);
			}
			
			protected override void DoForceFetch (ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
			{
				// The lock is taken only in DoExecute, so a job forced before executing has
				// nothing to unlock.
				if(isExecuted)
				{
					photonManager.UnlockPhotonState(this);
				}
			}
			
			protected override ZPhotonAns CreateForceFetchAns (ZPhotonAnsCode forceAnsCode)
			{
				return new ZPhotonAns(forceAnsCode);
			}
			
			public override void OnPhotonOperationResponse (ExitGames.Client.Photon.OperationResponse operationResponse)
			{
				if(operationResponse.OperationCode == (byte)ZPhotonOpCode.RoomLeave)
				{
					if(operationResponse.ReturnCode == 0)
					{
						// The state is changed before Fetch, while this job still holds the lock
						// taken in DoExecute.
						photonManager.ChangePhotonState(ZPhotonState.GameServer, this);
						Fetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
					}
					else
					{
						Fetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
					}
				}
			}
		}
	}
}

/*
 * Runs a token-based handshake over Photon events. The master repeatedly raises SyncReq with a
 * fresh token and waits for a matching SyncAck from every other client, then raises SyncOk. Each
 * slave waits for SyncReq from the room master, echoes the token in a SyncAck, and then waits for
 * a matching SyncOk. CoMaster and CoSlave each end by calling Fetch with the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Photon;

namespace SyviLia.Photon
{
	internal class ZPhotonExJobRoomSynchronize : ZPhotonExJobRoomUniformBase<ZPhotonAns>
	{
		public ZPhotonExJobRoomSynchronize(IEnumerable<int> roomClientNrs, int localClientNr, int roomMasterNr,
		                                   float masterTimeoutDelay, float slaveTimeoutDelay, float cycleDuration
			)
			:
		base(roomClientNrs, localClientNr, roomMasterNr)
		{
			_masterTimeoutDelay = masterTimeoutDelay;
			_slaveTimeoutDelay = slaveTimeoutDelay;
			_cycleDuration = cycleDuration;
		}
		
		/// <summary>
		/// Uses the defaults of 5.5 s master timeout, 5.0 s slave timeout and 2.0 s resend cycle.
		/// </summary>
		public ZPhotonExJobRoomSynchronize(IEnumerable<int> roomClientNrs, int localClientNr, int roomMasterNr)
			:
		this(roomClientNrs, localClientNr ,roomMasterNr,
		     _defaultMasterTimeoutDelay, _defaultSlaveTimeoutDelay, _defaultCycleDuration)
		{}
		
		protected override void DoBegin()
		{
			StartCoroutine(funcCoroutine());
		}
		
		protected override ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
		{
			var ans = new ZPhotonAns(forceAnsCode);
			return ans;
		}
		
		protected override IEnumerator CoMaster()
		{
			// The token comes from a static counter shared by every instance and wraps modulo
			// Int32.MaxValue - 1, so it stays in 0 to MaxValue - 2 and the +1 never overflows; for
			// example, MaxValue - 2 is followed by 0.
			int syncToken = _nextSyncToken;
			_nextSyncToken = (_nextSyncToken + 1) % (Int32.MaxValue - 1);
			
			// Only acks carrying this round's token count, so acks left over from an earlier sync
			// are ignored.
			Func<Dictionary<byte, object>, bool> funcSyncAckChecker = (parameters) => {
				Hashtable dataAck = parameters.GetParametersData();
				var syncTokenAck = dataAck.GetDataField<int>((byte)ZPhotonExKeyTemp.SyncToken);
				bool isMatch = syncTokenAck == syncToken;
				return isMatch;
			};
			
			var jobWaitSlaves = new ZPhotonJobEventWaitMultiple((byte)ZPhotonExEventType.SyncAck,
			                                                    otherClientNrs, _masterTimeoutDelay, funcSyncAckChecker);
			jobWaitSlaves.Begin(this);
			
			ZPhotonAns ans = null;
			// SyncReq is resent every _cycleDuration until the wait job fetches, either with all
			// acks or at the master timeout; with 2.0 s and 5.5 s, requests go out at roughly 0, 2
			// and 4 s.
			while (!jobWaitSlaves.isFetched)
			{
				var timeoutCycle = ZTime.CreateTimePointReal(_cycleDuration);
				
				Hashtable dataSendReq = ZPhotonUtility.CreateData((byte)ZPhotonExKeyTemp.SyncToken, syncToken);
				var jobSendReq = new ZPhotonJobEventRaise((byte)ZPhotonExEventType.SyncReq, dataSendReq, true);
				yield return BeginAndWaitJob(jobSendReq);
				
				// A failed send ends the loop with the send's own code and skips SyncOk.
				if (!jobSendReq.isSuccessful)
				{
					ans = new ZPhotonAns(jobSendReq.photonAnsCode);
					break;
				}
				
				while (!jobWaitSlaves.isFetched && timeoutCycle.isInFuture)
				{
					yield return null;
				}
			}
			
			if (ans == null)
			{
				// The wait can also finish on timeout with only some acks, so SyncOk is sent only
				// when the number of ack parameter sets equals the number of other clients.
				if (jobWaitSlaves.ans.allParameters.Count == otherClientNrs.Count)
				{
					Hashtable dataSendOk = ZPhotonUtility.CreateData((byte)ZPhotonExKeyTemp.SyncToken, syncToken);
					var jobSendOk = new ZPhotonJobEventRaise((byte)ZPhotonExEventType.SyncOk, dataSendOk, true);
					yield return BeginAndWaitJob(jobSendOk);
					
					ans = new ZPhotonAns(jobSendOk.photonAnsCode);
				}
				else
				{ans = new ZPhotonAns(ZPhotonAnsCode.OperationFailed);}
			}
			
			Fetch(ans);
		}
		
		protected override IEnumerator CoSlave()
		{
			ZPhotonAns ans = null;
			
			// A single deadline covers both slave waits: the SyncReq and SyncOk waits share
			// _slaveTimeoutDelay through timeRest.
			var timeoutSlave = ZTime.CreateTimePointReal(_slaveTimeoutDelay);
			
			// Listens only for events sent by roomMasterNr.
			var jobWaitReq = new ZPhotonJobEventWait((byte)ZPhotonExEventType.SyncReq, timeoutSlave.timeRest,
			                                         roomMasterNr);
			yield return BeginAndWaitJob(jobWaitReq);
			
			if (jobWaitReq.ans.isSuccessful)
			{
				Hashtable dataSyncReq = jobWaitReq.ans.data;
				// The master's token is echoed back unchanged so that the master's ack checker
				// accepts it.
				var syncToken = dataSyncReq.GetDataField<int>((byte)ZPhotonExKeyTemp.SyncToken);
				
				Hashtable dataSendAck = ZPhotonUtility.CreateData((byte)ZPhotonExKeyTemp.SyncToken, syncToken);
				var jobSendAck = new ZPhotonJobEventRaise((byte)ZPhotonExEventType.SyncAck, dataSendAck, true);
				yield return BeginAndWaitJob(jobSendAck);
				
				if (!jobSendAck.isSuccessful)
				{
					ans = new ZPhotonAns(ZPhotonAnsCode.OperationFailed);
				}
				else
				{
					Func<Dictionary<byte, object>, bool> funcSyncOkChecker = (parameters) => {
						Hashtable dataOk = parameters.GetParametersData();
						var syncTokenOk = dataOk.GetDataField<int>((byte)ZPhotonExKeyTemp.SyncToken);
						bool isMatch = syncTokenOk == syncToken;
						return isMatch;
					};
					
					var jobWaitOk = new ZPhotonJobEventWait((byte)ZPhotonExEventType.SyncOk, timeoutSlave.timeRest,
					                                        roomMasterNr, funcSyncOkChecker);
					yield return BeginAndWaitJob(jobWaitOk);
					
					ans = new ZPhotonAns(jobWaitOk.photonAnsCode);
				}
			}
			else
			{
				ans = new ZPhotonAns(ZPhotonAnsCode.OperationFailed);
			}
			
			Fetch(ans);
		}
		
		static private float _defaultMasterTimeoutDelay = 5.5f;
		static private float _defaultSlaveTimeoutDelay = 5.0f;
		static private float _defaultCycleDuration = 2.0f;
		
		/// <summary>
		/// These initial values are always overwritten by the first constructor.
		/// </summary>
		float _masterTimeoutDelay = 5.5f;
		float _slaveTimeoutDelay = 5.0f;
		float _cycleDuration = 2.0f;
		
		static int _nextSyncToken;
	}
}

/*
 * Joins the room named in a party invite on its game server, announces acceptance with the local
 * player id, and waits up to five seconds for the initial slot parameters. Each step runs only if
 * the previous one succeeded. The first failure gives an answer with zero slot and client numbers,
 * no slot data and a message naming the failed step. On success the answer holds the slot index
 * and parameter table from the received event, plus the local client number from the join.
 */
using System.Collections;
using System.Collections.Generic;
using TalmeTro.PartyInvite;
using ExitGames.Client.Photon;
using JalriNor;
using JalriNor.Photon;
using JalriNor.Skeleton;
using Hashtable = System.Collections.Hashtable;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobPartyJoin : ZPhotonJobParallel<ZPhotonExJobPartyJoin.Ans>
    {
        /// <summary>
        /// Seconds to wait for the initial parameters event after the accept has been raised.
        /// </summary>
        private const float _inititalDataWaitTimeout = 5.0f;

        private ZPartyInvite _invite;

        public ZPhotonExJobPartyJoin(ZPartyInvite invite)
        {
            _invite = invite;
        }
        protected override void DoBegin()
        {
            StartCoroutine(CoJoin());
        }

        /// <summary>
        /// A force-fetched answer carries the given code with zeroed numbers and no slot data.
        /// </summary>
        protected override Ans CreateForceFetchAns(ZPhotonAnsCode code)
        {
            var ans = new Ans(0, 0, null, code, "Force fetched");
            return ans;
        }

        private IEnumerator CoJoin()
        {
            ZPhotonExJobPartyJoin.Ans ans = null;

            var jobJoin = new ZPhotonJobRoomJoinOnGameServerLong(_invite.serverAddress, _invite.roomName);
            yield return BeginAndWaitJob(jobJoin);
            if(!jobJoin.ans.isSuccessful)
            {
                ans = new Ans(0, 0, null, jobJoin.ans.code, "Room join failed");
            }
            else
            {
                var sendData = new Hashtable();
                // The accept event carries only the player id taken from the shared login manager
                // instance.
                sendData[(byte) ZPhotonExEventParameterCode.SlotInviteAcceptWho] = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;

                var jobAccept = new ZPhotonJobEventRaise((byte)ZPhotonExEventCode.SlotInvieteAccept, sendData, true);
                yield return BeginAndWaitJob(jobAccept);
                if (!jobAccept.isSuccessful)
                {
                    ans = new Ans(0, 0, null, jobAccept.ans.code, "Invite accept failed");
                }
                else
                {
                    ZPhotonJobEventWait jobWait = new ZPhotonJobEventWait((byte) ZPhotonExEventCode.SlotInvieteAcceptInitialParams, _inititalDataWaitTimeout);
                    yield return BeginAndWaitJob(jobWait);
                    if (jobWait.isSuccessful)
                    {
                        // Both values come from the received event's data, keyed by the two
                        // SlotInviteAcceptInitialParams parameter codes.
                        var slotsParamSetData = ZPhotonUtility.GetDataField<Hashtable>(jobWait.ans.data, (byte) ZPhotonExEventParameterCode.SlotInviteAcceptInitialParamsData);
                        var slotIndex = ZPhotonUtility.GetDataField<int>(jobWait.ans.data, (byte) ZPhotonExEventParameterCode.SlotInviteAcceptInitialParamsSlotIndex);

                        ans = new Ans(slotIndex, jobJoin.ans.localClientNr, slotsParamSetData, jobWait.ans.code, null);
                    }
                    else
                    {
                        ans = new Ans(0, 0, null, jobWait.ans.code , "Wait initial params failed");
                    }
                }
            }
            // Fallback so that Fetch never receives a null answer.
            if(ans == null)
            {
                ans = new Ans(0, 0, null, ZPhotonAnsCode.OperationFailed, "Unknown error");
            }
            Fetch(ans);
        }
        /// <summary>
        /// Result of a party join; errorMessage is null on success and names the failed step
        /// otherwise.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private readonly int _localSlotIndex;
            private readonly int _localClientNr;
            private readonly Hashtable _slotsParamSetData;
            private readonly string _errorMessage;

            public Ans(int localSlotIndex, int localClientNr, Hashtable slotsParamSetData, ZPhotonAnsCode code, string errorMessage)
                : base(code)
            {
                _localSlotIndex = localSlotIndex;
                _localClientNr = localClientNr;
                _slotsParamSetData = slotsParamSetData;
                _errorMessage = errorMessage;
            }

            public int localSlotIndex
            {
                get { return _localSlotIndex; }
            }

            public int localClientNr
            {
                get { return _localClientNr; }
            }

            public Hashtable slotsParamSetData
            {
                get { return _slotsParamSetData; }
            }

            public string errorMessage
            {
                get { return _errorMessage; }
            }
        }
    }
}

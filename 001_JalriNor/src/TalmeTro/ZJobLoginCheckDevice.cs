/*
 * Checks whether a player is recorded as logged in on a different device. CoDoBegin connects as a
 * guest, loads the DeviceLoggined row keyed by the player id and compares that row's deviceId
 * field with the given device id. The result is a Status inside an Ans that is passed to Fetch.
 * DoBegin runs the coroutine with StartCoroutine on the schedule manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

namespace TalmeTro
{
	public class ZJobLoginCheckDevice : ZJob<ZJobLoginCheckDevice.Ans>
    {
        public class Ans : ZPlayerIoAns
        {
            /// <summary>
            /// This initial value is always replaced by the constructor's status.
            /// </summary>
            Status _status = Status.Unavailable;
            
            public Ans(Status status, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) :
                                        base(code, error)
            {
                _status = status;
            }

            public Status status { get { return _status; } }
        }

        public enum Status
        {
            Ok,
            LoggedInOnOtherDevice,
            /// <summary>
            /// Used when the guest connection or the row load fails; the answer then carries that
            /// step's code and error.
            /// </summary>
            Unavailable
        }

        string _playerId;
        string _deviceId;

		public ZJobLoginCheckDevice(string playerId, string deviceId) 
        {
			_deviceId = deviceId;
            _playerId = playerId;
		}

        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
        }

        private IEnumerator CoDoBegin()
        {
            ZJobLoginCheckDevice.Ans ans = null;
            ZPlayerIoJobGuestConnect connectAsGuest = new ZPlayerIoJobGuestConnect(ZConst.playerIoGuestConnectionSecret);
            yield return BeginAndWaitJob(connectAsGuest);
            // The guest client is used only for this read and is not stored.
            if (connectAsGuest.ans.isSuccessful)
            {
                PlayerIOClient.Client registeredClient = connectAsGuest.ans.client;
                // This is the same table and field that the sign-in, sign-up and save-device jobs
                // write.
                ZPlayerIoJobDbLoad jobLoad = new ZPlayerIoJobDbLoad(registeredClient, "DeviceLoggined", _playerId);
                yield return BeginAndWaitJob(jobLoad);
                if (jobLoad.isSuccessful)
                {
                    // A missing row, a missing field or an empty stored id all mean that no device
                    // is recorded, and each of these cases answers Ok.
                    if (jobLoad.ans.dbObject != null)
                    {
                        if (jobLoad.ans.dbObject.Contains("deviceId"))
                        {
                            string deviceId = jobLoad.ans.dbObject.GetString("deviceId");
                            if (!string.IsNullOrEmpty(deviceId))
                            {
                                // A stored id equal to _deviceId gives Ok; any other non-empty id
                                // gives LoggedInOnOtherDevice.
                                Status status = (deviceId == _deviceId)? Status.Ok : Status.LoggedInOnOtherDevice;
                                ans = new ZJobLoginCheckDevice.Ans(status, ZPlayerIoAnsCode.Ok, null);
                            }
                            else
                            {
                                ans = new ZJobLoginCheckDevice.Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
                            }
                        }
                        else
                        {
                            ans = new ZJobLoginCheckDevice.Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
                        }
                    }
                    else
                    {
                        ans = new ZJobLoginCheckDevice.Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
                    }
                }
                else
                {
                    ans = new ZJobLoginCheckDevice.Ans(Status.Unavailable, jobLoad.ans.code, jobLoad.ans.error);
                }
            }
            else
            {
                ans = new ZJobLoginCheckDevice.Ans(Status.Unavailable,connectAsGuest.ans.code, connectAsGuest.ans.error);
            }
            Fetch(ans);
        }

    }
}

/*
 * Provides two login-related jobs built on PlayerIO. ZJobEnsureRegisteredClient returns the
 * registered client already held by the PlayerIo manager. If none is held, it connects with the
 * login manager's stored email and password and caches the new client there. ZJobLoginCheckDevice
 * connects as a guest and loads the "DeviceLoggined" object for a player id. It then compares that
 * object's stored deviceId with the given device to decide whether the account is in use
 * elsewhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro
{
	public class ZJobEnsureRegisteredClient : ZJob<ZJobEnsureRegisteredClient.Ans>
	{
		public class Ans : ZAnsSimple
		{
			#region Public members

			/// <summary>
			/// registeredClient is the client to use on success; it may be null when the connection
			/// failed.
			/// </summary>
			public Ans(bool isSuccessful, Client registeredClient)
				:
				base(isSuccessful)
			{
				this.registeredClient = registeredClient;
			}

			public Client registeredClient;

			#endregion
		}

		/// <summary>
		/// There are three outcomes. A cached client is answered at once, inside DoBegin. Missing
		/// credentials fail without any network call. Otherwise the connection runs in a coroutine
		/// started on the job itself.
		/// </summary>
		protected override void DoBegin()
		{
			if (ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient != null)
			{
				Fetch(new Ans(true, ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient));
			}
			else
			{
				string email = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.email;
				string password = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.password;
				if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
				{
					Fetch(new Ans(false, null));
				}
				else
				{
					StartCoroutine(CoConnect(email, password));
				}
			}
		}

		#region Implementation

		private IEnumerator CoConnect(string email, string password)
		{
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			ZPlayerIoJobConnect jobConnect = new ZPlayerIoJobConnect(appId, email, password);
			yield return BeginAndWaitJob(jobConnect);

			if (jobConnect.isSuccessful)
			{
				// The client is cached only on success, so later runs of this job return it
				// without reconnecting.
				ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = jobConnect.ans.client;
			}

			// The answer is built from the connect job's own answer, so on failure the client
			// passed on may be null.
			Fetch(new Ans(jobConnect.ans.isSuccessful, jobConnect.ans.client));
		}

		#endregion
	}

	public class ZJobLoginCheckDevice : ZJob<ZJobLoginCheckDevice.Ans>
	{
		public enum Status
		{
			Ok,
			LoggedInOnOtherDevice,
			Unavailable
		}

		public class Ans : ZPlayerIoAns
		{
			/// <summary>
			/// Unavailable is the default and is kept for any failure to reach or read the
			/// database.
			/// </summary>
			private Status _status = Status.Unavailable;

			public Ans(Status status, ZPlayerIoAnsCode code, PlayerIOError error)
				:
				base(code, error)
			{
				_status = status;
			}

			public Status status
			{
				get
				{
					return _status;
				}
			}
		}

		private string _playerId;
		private string _deviceId;

		public ZJobLoginCheckDevice(string playerId, string deviceId)
		{
			_deviceId = deviceId;
			_playerId = playerId;
		}

		protected override void DoBegin()
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

		/// <summary>
		/// Only a non-empty stored deviceId can block the login. A missing object, a missing field
		/// or an empty value all give Ok. For example, stored "A" with _deviceId "A" gives Ok,
		/// while stored "A" with "B" gives LoggedInOnOtherDevice. Connection or load failures give
		/// Unavailable and carry the failing job's code and error.
		/// </summary>
		private IEnumerator CoDoBegin()
		{
			Ans ans = null;

			byte[] connecitonSecret = ZConst.playerIoGuestConnectionSecret;

			ZPlayerIoJobGuestConnect connectAsGuest = new ZPlayerIoJobGuestConnect(connecitonSecret);
			yield return BeginAndWaitJob(connectAsGuest);

			if (connectAsGuest.ans.isSuccessful)
			{
				Client client = connectAsGuest.ans.client;

				ZPlayerIoJobDbLoad jobLoad =
					new ZPlayerIoJobDbLoad(client, "DeviceLoggined", _playerId);

				yield return BeginAndWaitJob(jobLoad);

				if (jobLoad.isSuccessful)
				{
					if (jobLoad.ans.dbObject != null)
					{
						if (jobLoad.ans.dbObject.Contains("deviceId"))
						{
							string deviceId = jobLoad.ans.dbObject.GetString("deviceId");
							if (!string.IsNullOrEmpty(deviceId))
							{
								// String == is an ordinal, case-sensitive comparison, so ids that
								// differ only in letter case count as different devices.
								Status status = (deviceId == _deviceId ? Status.Ok : Status.LoggedInOnOtherDevice);
								ans = new Ans(status, ZPlayerIoAnsCode.Ok, null);
							}
							else
							{
								ans = new Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
							}
						}
						else
						{
							ans = new Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
						}
					}
					else
					{
						ans = new Ans(Status.Ok, ZPlayerIoAnsCode.Ok, null);
					}
				}
				else
				{
					ans = new Ans(Status.Unavailable, jobLoad.ans.code, jobLoad.ans.error);
				}
			}
			else
			{
				ans = new Ans(Status.Unavailable, connectAsGuest.ans.code, connectAsGuest.ans.error);
			}

			Fetch(ans);
		}
	}
}

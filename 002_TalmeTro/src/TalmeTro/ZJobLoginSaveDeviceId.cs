/*
 * Records the given device identifier in the current player's "DeviceLoggined" database object and
 * reports one ZPlayerIoAns. A coroutine runs three child jobs in order: it ensures a registered
 * Player.IO client, loads or creates the object keyed by the login manager's playerId, then sets
 * "deviceId" and saves it. Each step runs only if the one before it succeeded, and every path ends
 * in a single Fetch call.
 */
using System.Collections;
using TalmeTro.PlayerIo;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro
{
	/// <summary>
	/// Job to save Devide Identifier
	/// </summary>
	public class ZJobLoginSaveDeviceId : ZJob<ZPlayerIoAns>
	{
		/// <summary>
		/// Set once in the constructor and written as given to the "deviceId" field of the database
		/// object.
		/// </summary>
		private readonly string _deviceId;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="deviceId">Device Identifier</param>
		public ZJobLoginSaveDeviceId(string deviceId)
		{
			_deviceId = deviceId;
		}

		/// <summary>
		/// Begin the Job
		/// </summary>
		protected override void DoBegin()
		{
			// The job body runs as a coroutine hosted by the shared ZScheduleManager instance, so
			// DoBegin returns before any network work is done.
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

		/// <summary>
		/// Coroutine
		/// </summary>
		/// <returns>IEnumerator</returns>
		private IEnumerator CoDoBegin()
		{
			ZPlayerIoAns ans = null;

			///////////////////////////////////
			// Ensure registered client 
			///////////////////////////////////
			ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
			yield return BeginAndWaitJob(jobEnsureClient);
			if (!jobEnsureClient.isSuccessful)
			{
				// A client failure carries no Player.IO code or error, so it is reported as
				// UnknownError.
				ans = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
			}
			else
			{
				PlayerIOClient.Client client = jobEnsureClient.ans.registeredClient;


				///////////////////////////////////
				// Load or create DeviceLoggined
				///////////////////////////////////
				string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;
				// The key is the login manager's current playerId rather than an argument, so that
				// value must already be set when the job begins.
				ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(client, "DeviceLoggined", playerId);
				yield return BeginAndWaitJob(jobLoadOrCreate);
				if (!jobLoadOrCreate.isSuccessful)
				{
					ans = new ZPlayerIoAns(jobLoadOrCreate.ans.code, jobLoadOrCreate.ans.error);
				}
				else
				{
					///////////////////////////////////
					// Save DeviceLoggined
					///////////////////////////////////
					PlayerIOClient.DatabaseObject obj = jobLoadOrCreate.ans.dbObject;
					obj.Set("deviceId", _deviceId);
					ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(obj);
					yield return BeginAndWaitJob(jobSave);
					if (jobSave.isSuccessful)
					{
						ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
					}
					else
					{
						ans = new ZPlayerIoAns(jobSave.ans.code, jobSave.ans.error);
					}
				}
			}

			Fetch(ans);
		}
	}
}

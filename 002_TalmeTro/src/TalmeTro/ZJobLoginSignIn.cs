/*
 * Signs a player in with email and password and returns their stored profile. A coroutine connects
 * to Player.IO and publishes the client on the shared ZGDfiPlayerIoManager. It then loads the
 * "profile" player data as a string. If that succeeds, it also records the device identifier in
 * the "DeviceLoggined" object keyed by the player id derived from the email, parses the profile
 * JSON into a ZSection and returns it in Ans. Any failure returns an Ans with a null profile and
 * the failing step's code and error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.Ext;
using JalriNor.Global;
using JalriNor.Skeleton;

using TalmeTro.PlayerIo;

namespace TalmeTro
{
	/// <summary>
	/// Action to handle Login into the game
	/// </summary>
	public class ZJobLoginSignIn : ZJob<ZJobLoginSignIn.Ans>
	{
		private string _email;
		private string _password;
		private string _deviceId;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="email">Email</param>
		/// <param name="password">Password</param>
		/// <param name="deviceId">Device Identifier</param>
	    public ZJobLoginSignIn(string email, string password, string deviceId)
		{
            _email = email.ToLower();
            _password = password;
			_deviceId = deviceId;
		}

		/// <summary>
		/// Begin the Job
		/// </summary>
		protected override void DoBegin()
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

		private IEnumerator CoDoBegin()
		{
			/////////////////////////
			// Connect to Player.Io
			/////////////////////////
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			ZPlayerIoJobConnect connectJob = new ZPlayerIoJobConnect(appId, _email, _password);
			yield return BeginAndWaitJob(connectJob);
			if (!connectJob.isSuccessful)
			{
				Fetch(new Ans(null, connectJob.ans.code, connectJob.ans.error));
				// Ends the coroutine so no later step runs after a failed connect; Fetch has
				// already been called once.
				yield break;
			}

			// Stored before the profile load, so the connected client stays shared even if later
			// steps fail.
			ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = connectJob.ans.client;

			///////////////////////////////////
			// Load profile from Player.Io
			///////////////////////////////////
			ZPlayerIoJobClientDataRequest.RequestData requestData = new ZPlayerIoJobClientDataRequest.RequestData(
				connectJob.ans.client,
				"profile",
				typeof(string),
				null,
				ZPlayerIoJobClientDataRequest.OperationType.load);

			ZPlayerIoJobClientDataRequest jobRequestData = new ZPlayerIoJobClientDataRequest(requestData);
			yield return BeginAndWaitJob(jobRequestData);

			if (jobRequestData.isSuccessful)
			{
				//////////////////////////////
				// Update DeviceLoggined info
				//////////////////////////////
				string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
				ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(connectJob.ans.client, "DeviceLoggined", playerId);
				yield return BeginAndWaitJob(jobLoadOrCreate);
				// The device record is best effort: a failed load or save is ignored and sign-in
				// still succeeds.
				if (jobLoadOrCreate.isSuccessful && jobLoadOrCreate.ans.dbObject != null)
				{
					jobLoadOrCreate.ans.dbObject.Set("deviceId", _deviceId);
					ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(jobLoadOrCreate.ans.dbObject);
					yield return BeginAndWaitJob(jobSave);
				}

				//////////////////////
				// Process result
				//////////////////////
                string jSonProfile = jobRequestData.data.value as string;
				// An empty or null profile string is only reported here; it is still handed to
				// TryCreateFromJson.
				ZDebug.Warning(!string.IsNullOrEmpty(jSonProfile), "Loaded profile from Player Io is empty!");

				ZSection profileCore = ZSection.TryCreateFromJson(jSonProfile);
				// On success the answer carries the connect job's code and error, not those of the
				// profile load.
				Fetch(new Ans(profileCore, connectJob.ans.code, connectJob.ans.error));
			}
			else
			{
				Fetch(new Ans(null, jobRequestData.ans.code, jobRequestData.ans.error));
			}
		}

		/// <summary>
		/// Ans
		/// </summary>
		public class Ans : ZPlayerIoAns
		{
			private ZSection _profileCore;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="profileCore">Profile Core</param>
			/// <param name="code">Code returned by Player.Io</param>
			/// <param name="error">Error returned by Player.Io</param>
			public Ans(ZSection profileCore, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) : base(code, error)
			{
				_profileCore = profileCore;
			}

			/// <summary>
			/// Null on every failure path; otherwise whatever TryCreateFromJson produced.
			/// </summary>
			public ZSection profileCore { get { return _profileCore; } }
		}
	}
}

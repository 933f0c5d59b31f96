/*
 * Creates a new Player.IO account and stores the player's starting data. A coroutine registers the
 * user with a login derived from the lowercased email and publishes the new client on the shared
 * ZGDfiPlayerIoManager. It then saves the serialized profile as "profile" player data. If that
 * save succeeded, it writes a ZPlayerInfo built from the profile's "name" and "rating", and
 * finally it records the device identifier in the "DeviceLoggined" object. Only registration
 * decides the answer, whatever happens to the later saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
	/// Action to handle User Sign Up into Player.io
	/// </summary>
	public class ZJobLoginSignUp : ZJob<ZJobLoginSignUp.Ans>
	{
		private string _email;
		private string _password;
		private string _deviceId;
		/// <summary>
		/// Must be non-null: after registration the coroutine calls Serialize and GetValue on it.
		/// </summary>
		private ZSection _profile;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="email">Email</param>
		/// <param name="password">Password</param>
		/// <param name="profile">Profile</param>
		/// <param name="deviceId">Device Identifier</param>
		public ZJobLoginSignUp(string email, string password, ZSection profile, string deviceId)
		{
			_profile = profile;
            // Lowercased so the login, player id and stored email all come from the same form of
            // the address.
            _email = email.ToLower();
            _password = password;
			_deviceId = deviceId;
		}

		/// <summary>
		/// Begin the job
		/// </summary>
		protected override void DoBegin()
		{
			ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

		/// <summary>
		/// Coroutine
		/// </summary>
		/// <returns>IEnumerator</returns>
		private IEnumerator CoDoBegin()
		{
			///////////////////////////
			// Register User
			///////////////////////////
			string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
			string login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
			ZPlayerIoJobRegisterUser registerJob = new ZPlayerIoJobRegisterUser(appId, login, _password, _email);
			// These child jobs are started with Begin and polled once per frame on isFetched,
			// while the device step below uses BeginAndWaitJob.
			registerJob.Begin();
			while (!registerJob.isFetched) yield return null;

			if (!registerJob.isSuccessful)
			{
				Fetch(new Ans(null, registerJob.ans.code, registerJob.ans.error));
				// A registration failure ends the job with a null client, and nothing else is
				// attempted.
				yield break;
			}

			// Published before the profile save, so the registered client is shared even if the
			// later saves fail.
			ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = registerJob.ans.client;

			///////////////////////////
			// Save profile to Player.io
			///////////////////////////
			string profile = _profile.Serialize();

			ZPlayerIoJobClientDataRequest.RequestData requestData = new ZPlayerIoJobClientDataRequest.RequestData(
				registerJob.ans.client,
				"profile",
				typeof(string),
				profile,
				ZPlayerIoJobClientDataRequest.OperationType.save);

			ZPlayerIoJobClientDataRequest cliendData = new ZPlayerIoJobClientDataRequest(requestData);
			cliendData.Begin();
			while (!cliendData.isFetched) yield return null;

			// Same derivation as the login passed to registration, so the player info and device
			// record use the new account's id.
			string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
			if (cliendData.isSuccessful)
			{
				///////////////////////////
				// Save Player info
				///////////////////////////
				string playerName = _profile.GetValue<string>("name");
				int playerRating = _profile.GetValue<int>("rating");
				// The player info is built from the profile being saved, so its name and rating
				// match what was just stored.
				ZPlayerInfo playerInfo = new ZPlayerInfo(playerName, _email, playerRating);
				ZJobPlayerInfoUpdate jobUpdateInfo = new ZJobPlayerInfoUpdate(registerJob.ans.client, playerId, playerInfo);
				// The update result is not inspected; a failed info update leaves the answer
				// unchanged.
				jobUpdateInfo.Begin();
				while (!jobUpdateInfo.isFetched) yield return null;
			}

			/////////////////////////////
			// Register device logged in
			/////////////////////////////
			if (registerJob.isSuccessful)
			{
				ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate =
					new ZPlayerIoJobDbLoadOrCreate(registerJob.ans.client, "DeviceLoggined", playerId);
				yield return BeginAndWaitJob(jobLoadOrCreate);

				if (jobLoadOrCreate.isSuccessful && jobLoadOrCreate.ans.dbObject != null)
				{
                    
					jobLoadOrCreate.ans.dbObject.Set("deviceId", _deviceId);
					ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(jobLoadOrCreate.ans.dbObject);
					yield return BeginAndWaitJob(jobSave);
				}
			}


			// The code and error come only from registration, so sign-up reports success even if
			// the profile, player info or device saves failed.
			Fetch(new Ans(registerJob.ans.client, registerJob.ans.code, registerJob.ans.error));
		}

		/// <summary>
		/// Ans
		/// </summary>
		public class Ans : ZPlayerIoAns
		{
			/// <summary>
			/// Player.Io Client
			/// </summary>
			public PlayerIOClient.Client client;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="client">Player.Io Client</param>
			/// <param name="code">Code returned by Player.Io</param>
			/// <param name="error">Error returned by Player.Io</param>
			public Ans(PlayerIOClient.Client client, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) : base(code, error)
			{
				this.client = client;
			}
		}
	}
}

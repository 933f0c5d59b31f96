/*
 * Registers a new account and seeds its data. CoDoBegin registers a user whose login is the player
 * id derived from the lowercased email, then stores the client as the PlayerIo manager's
 * registeredClient. It saves the serialized profile as "profile" client data, writes a PlayerInfo
 * row from the profile's name and rating, and records the device id in the DeviceLoggined row.
 * Only a failed registration fails the job; the results of the later steps are not checked, and
 * the answer always carries the registration's code and error.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

namespace TalmeTro
{
	public class ZJobLoginSignUp : ZJob<ZJobLoginSignUp.Ans>
	{
		public class Ans : ZPlayerIoAns
		{
			public PlayerIOClient.Client client;
			public Ans(PlayerIOClient.Client client, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error)
                                        : base(code, error)
			{
                this.client = client;
			}
		}
		
		string _email;
		string _password;
		ZSection _profile;
		
		string _deviceId;
		public ZJobLoginSignUp(string email, string password, ZSection profile, string deviceId)
		{
			_profile = profile;
			// The email must not be null; lowercasing it keeps the login, the PlayerInfo email and
			// the row keys consistent.
			_email = email.ToLower();
			_password = password;
			_deviceId = deviceId;
		}
		
		protected override void DoBegin()
		{
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
		}

        IEnumerator CoDoBegin()
        {
            string appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
            // The same conversion is repeated below for playerId, so the login and the row keys
            // match.
            string login = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
            ZPlayerIoJobRegisterUser registerJob = new ZPlayerIoJobRegisterUser(appId, login, _password, _email);
            registerJob.Begin();
            while (!registerJob.isFetched)
                yield return null;

            if (!registerJob.isSuccessful)
            {
                Fetch(new ZJobLoginSignUp.Ans(null, registerJob.ans.code, registerJob.ans.error));
                yield break;
            }
            ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = registerJob.ans.client;

            string profile = this._profile.Serialize();
            ZPlayerIoJobClientDataRequest.RequestData requestData = new ZPlayerIoJobClientDataRequest.RequestData(registerJob.ans.client,
                                                                    "profile", typeof(string), profile,
                                                                    ZPlayerIoJobClientDataRequest.OperationType.save);

            ZPlayerIoJobClientDataRequest cliendData = new ZPlayerIoJobClientDataRequest(requestData);
            cliendData.Begin();
            while (!cliendData.isFetched)
                yield return null;

            string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
            // The PlayerInfo row is written only when the profile save succeeded, and the result
            // of that write is ignored.
            if (cliendData.isSuccessful)
            {
                string playerName = _profile.GetValue<string>("name");
                int playerRating = _profile.GetValue<int>("rating");
                // level is not read from the profile, so it stays 0 in the row.
                ZPlayerInfo playerInfo = new ZPlayerInfo(playerName, _email, playerRating);
                ZJobPlayerInfoUpdate jobUpdateInfo = new ZJobPlayerInfoUpdate(registerJob.ans.client, playerId, playerInfo);
                jobUpdateInfo.Begin();
                while (!jobUpdateInfo.isFetched)
                    yield return null;
            }

            if (registerJob.isSuccessful)
            {
                // This step runs whether or not the profile and info steps succeeded; as in
                // sign-in, failures of its load or save are not checked.
                ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(registerJob.ans.client, 
                    "DeviceLoggined", playerId);
                yield return BeginAndWaitJob(jobLoadOrCreate);
                if (jobLoadOrCreate.isSuccessful)
                {
                    if (jobLoadOrCreate.ans.dbObject != null)
                    {
                        jobLoadOrCreate.ans.dbObject.Set("deviceId", _deviceId);
                        ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(jobLoadOrCreate.ans.dbObject);
                        yield return BeginAndWaitJob(jobSave);
                    }
                }
            }
            Fetch(new ZJobLoginSignUp.Ans(registerJob.ans.client, registerJob.ans.code, registerJob.ans.error));
        }
	}
}

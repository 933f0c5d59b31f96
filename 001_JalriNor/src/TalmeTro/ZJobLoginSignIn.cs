/*
 * Signs in with an email and password and returns the player's stored profile. CoDoBegin connects,
 * stores the client as the PlayerIo manager's registeredClient, loads the "profile" client data as
 * a string, records the device id in the DeviceLoggined row and parses the profile JSON into a
 * ZSection. A failed connect or a failed profile load ends the job with that step's code and error
 * and a null profile.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

namespace TalmeTro
{
	public class ZJobLoginSignIn : ZJob<ZJobLoginSignIn.Ans>
	{
		public class Ans : ZPlayerIoAns
		{
			ZSection _profileCore;
			
			public Ans(ZSection profileCore, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) :
										base(code, error)
			{
				_profileCore = profileCore;
			}
			
			public ZSection profileCore {get{return _profileCore;}}
		}
		
		string _email;
		string _password;
        string _deviceId;
		
		public ZJobLoginSignIn(string email, string password, string deviceId)
		{
			// The email must not be null; lowercasing it means any capitalisation of the same
			// address maps to the same player id.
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
            ZPlayerIoJobConnect connectJob = new ZPlayerIoJobConnect(appId, _email, _password);
            yield return BeginAndWaitJob(connectJob);
            if (!connectJob.isSuccessful)
            {
                Fetch(new ZJobLoginSignIn.Ans(null, connectJob.ans.code, connectJob.ans.error));
                yield break;
            }
            // The client is stored before the profile load, so it stays registered even if that
            // load then fails.
            ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.registeredClient = connectJob.ans.client;

            ZPlayerIoJobClientDataRequest.RequestData requestData = new ZPlayerIoJobClientDataRequest.RequestData(connectJob.ans.client,
                                                                    "profile", typeof(string), null,
                                                                    ZPlayerIoJobClientDataRequest.OperationType.load);

            ZPlayerIoJobClientDataRequest jobRequestData = new ZPlayerIoJobClientDataRequest(requestData);
            yield return BeginAndWaitJob(jobRequestData);

            if (jobRequestData.isSuccessful)
            {
                string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(_email);
                // The device record is written before the profile is parsed; failures of its load
                // or save are not checked and do not change the answer.
                ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(connectJob.ans.client, 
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

                string jSonProfile = jobRequestData.data.value as string;
                // Parsing goes ahead even when the profile string is empty.
                ZDebug.Warning(!string.IsNullOrEmpty(jSonProfile), "Loaded profile from Player Io is empty!");

                ZSection profileCore = ZSection.TryCreateFromJson(jSonProfile);
                // On success, the code and error come from the connect job.
                Fetch(new ZJobLoginSignIn.Ans(profileCore, connectJob.ans.code, connectJob.ans.error));
            }
            else
            {
                Fetch(new ZJobLoginSignIn.Ans(null, jobRequestData.ans.code, jobRequestData.ans.error));
            }
        }
	}
}

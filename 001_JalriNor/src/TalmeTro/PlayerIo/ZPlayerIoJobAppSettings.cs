using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	/// <summary>
    /// アプリ設定を取得するジョブ
    /// </summary>
	public class ZPlayerIoJobAppSettings : ZPlayerIoJobParallel<ZPlayerIoJobAppSettings.Ans>
	{
		public class Ans : ZPlayerIoAns
    	{
    		public string version;

    		public Ans(string version, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
    		{
                this.version = version;
    		}
    	}

        public ZPlayerIoJobAppSettings() : base()
        {
        }

        protected override void DoBegin()
        {
            StartCoroutine(CoGetAppSettings());
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringJob)
        {
        	outAns = new Ans(null, ansCode, null);
        }

        private IEnumerator CoGetAppSettings()
        {
            Ans ans = null;

            // ゲスト接続
            ZPlayerIoJobGuestConnect jobConnect = new ZPlayerIoJobGuestConnect(ZConst.playerIoGuestConnectionSecret);
            yield return BeginAndWaitJob(jobConnect);

            // 成功した場合
            if (jobConnect.isSuccessful)
            {
                // 取得しておく
                JalriNor.Skeleton.ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.anonymousClient = jobConnect.ans.client;

                // Appテーブルから設定を取得する
                ZPlayerIoJobDbLoad jobLoad = new ZPlayerIoJobDbLoad(jobConnect.ans.client, ZPlayerIoKey.tableApp, ZPlayerIoKey.objectAppSettings);
                yield return BeginAndWaitJob(jobLoad);

                //取得した場合
                if (jobLoad.isSuccessful)
                {
                    if (null != jobLoad.ans.dbObject)
                    {
                        string appVersionField = ZPlayerIoKey.fieldDefaultVersion;
#if UNITY_ANDROID
                        appVersionField = ZPlayerIoKey.fieldAndroidVersion;
#elif UNITY_IPHONE
                            appVersionField = ZPlayerIoKey.fieldIosVersion;
#endif
                        if (jobLoad.ans.dbObject.Contains(appVersionField))
                        {
                            string version = jobLoad.ans.dbObject.GetString(appVersionField);
                            if(!string.IsNullOrEmpty(version))
                            {
                                ans = new Ans(version, ZPlayerIoAnsCode.Ok, null);
                            }
                            else
                            {
                                ans = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
                            }
                        }
                        else
                        {
                            ans = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
                        }
                    }
                    else//取得できなかった場合
                    {
                        ans = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
                    }
                }
                else//失敗した場合
                {
                    ans = new Ans(null, jobLoad.ansCode, jobLoad.error);
                }
            }
            else
            {
                ans = new Ans(null, jobConnect.ans.code, jobConnect.error);
            }

            Fetch(ans);
        }
    }
}

using PlayerIOClient;
using System;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobAppSettings : ZPlayerIoJobParallel<ZPlayerIoJobAppSettings.Ans>
    {
        public ZPlayerIoJobAppSettings() : base()
        {
        }

        protected override void DoBegin()
        {
            StartCoroutine(this.CoGetAppSettings());
        }
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            outAns = new Ans(null, ansCode, null);
        }

        IEnumerator CoGetAppSettings()
        {
            Ans ans = null;
            ZPlayerIoJobGuestConnect jobConnect = new ZPlayerIoJobGuestConnect(ZConst.playerIoGuestConnectionSecret);
            yield return BeginAndWaitJob(jobConnect);

            if (jobConnect.isSuccessful == true)
            {
                ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.anonymousClient = jobConnect.ans.client;
                ZPlayerIoJobDbLoad jobLoad = new ZPlayerIoJobDbLoad(jobConnect.ans.client, "App", "settings");
                yield return BeginAndWaitJob(jobLoad);

                if (jobLoad.isSuccessful == true)
                {
                    if (jobLoad.ans.dbObject != null)
                    {
                        string appVersionField = "version";
#if UNITY_IPHONE
                        appVersionField = "iphoneVersion";
#elif UNITY_ANDROID
                        appVersionField = "androidVersion";
#endif
                        if (jobLoad.ans.dbObject.Contains(appVersionField))
                        {
                            string version = jobLoad.ans.dbObject.GetString(appVersionField);
                            if (string.IsNullOrEmpty(version) == false)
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
                    else
                    {
                        ans = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
                    }
                }
                else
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

        public class Ans : ZPlayerIoAns
        {
            public string version;
            public Ans(string version, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.version = version;
            }
        }


    }
}

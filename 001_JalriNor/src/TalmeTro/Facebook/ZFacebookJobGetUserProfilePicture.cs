/*
 * Fetches a user's profile picture as a Texture2D, trying a cached PNG on disk first and asking
 * Facebook only when the cache read fails. DoExecute subscribes to the agent's picture-URL and
 * failure events and to the download manager's completion event, then starts a fiber that reads
 * the cache file. On a cache miss the fiber requests the picture; the URL event queues a download,
 * and the downloaded texture is written to the cache file and returned. Each handler compares the
 * event's userId with _userId, because the events are shared by every listener. DoFetch removes
 * all three subscriptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobGetUserProfilePicture : ZFacebookJob<ZFacebookJobGetUserProfilePicture.Ans>
    {
        /// <summary>
        /// _userId filters incoming events, and _width and _height together pick both the request
        /// overload and the cache file name.
        /// </summary>
        private string _userId;
        private int _width;
        private int _height;

        /// <summary>
        /// Width and height 0 select the unsized GetUserProfilePicture call and the cache name
        /// userpic_&lt;id&gt;_0_0.png.
        /// </summary>
        public ZFacebookJobGetUserProfilePicture(string userId)
        {
            Init(userId, 0, 0);
        }

        public ZFacebookJobGetUserProfilePicture(string userId, int width, int height)
        {
            Init(userId, width, height);
        }

        private void Init(string userId, int width, int height)
        {
            _userId = userId;
            _width = width;
            _height = height;
        }

        private void OnUserProfilePictureArrived(string userId, string pictureUrl)
        {
            if (_userId == userId)
            {
                // The answer comes with the downloaded texture, in OnPictureDownloaded.
                JalriNor.Skeleton.ZScriptEgoist<SyviLiaFacebookImageDownloadManager>.sharedInstance.AddRequestToQueue(userId, pictureUrl);
            }
        }

        private void OnFailedToGetUserProfilePicture(string userId, string err)
        {
            if (_userId == userId)
            {
                Fetch(new Ans(userId, null, ZFacebookAnsCode.Error, err));
            }
        }

        /// <summary>
        /// A non-null texture is saved under the same name the fiber reads, so a later job for the
        /// same user and size is served from disk; a null texture gives an Error answer and writes
        /// no file.
        /// </summary>
        private void OnPictureDownloaded(string userId, Texture2D texture)
        {
            if (_userId == userId)
            {
                string fileName = GetCacheFilenameForUser(_userId, _width, _height);

                if (texture != null)
                {
                    SaveTextureToFile(fileName, texture);
                }

                bool isSucceeded = texture != null;

                if (isSucceeded)
                {
                    Fetch(new Ans(userId, texture, ZFacebookAnsCode.Ok, "Successful"));
                }
                else
                {
                    Fetch(new Ans(userId, null, ZFacebookAnsCode.Error, "Ccan't download picture from url!"));
                }
            }
        }

        /// <summary>
        /// Subscribing before the fiber starts means events raised after the fallback request reach
        /// this job.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnUserProfilePictureArrived +=
                new FacebookSNSAgent.OnUserProfilePictureArrived_Delegate(this.OnUserProfilePictureArrived);
            FacebookSNSAgent.OnFailedToGetUserProfilePicture +=
                new FacebookSNSAgent.OnFailedToGetUserProfilePicture_Delegate(this.OnFailedToGetUserProfilePicture);

            JalriNor.Skeleton.ZScriptEgoist<SyviLiaFacebookImageDownloadManager>.sharedInstance.OnPictureDownloaded += this.OnPictureDownloaded;

            JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(TryGetUserProfilePictureFromFile, null);
        }

        /// <summary>
        /// Each removal builds a new delegate, which still matches the one added in DoExecute
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnUserProfilePictureArrived -=
                new FacebookSNSAgent.OnUserProfilePictureArrived_Delegate(this.OnUserProfilePictureArrived);
            FacebookSNSAgent.OnFailedToGetUserProfilePicture -=
                new FacebookSNSAgent.OnFailedToGetUserProfilePicture_Delegate(this.OnFailedToGetUserProfilePicture);

            JalriNor.Skeleton.ZScriptEgoist<SyviLiaFacebookImageDownloadManager>.sharedInstance.OnPictureDownloaded -= this.OnPictureDownloaded;
        }

        /// <summary>
        /// The forced answer carries userId "-1" and no texture; calling DoFetch here drops the
        /// subscriptions.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans("-1", null, ansCode, "Force Ended");

            DoFetch(outAns);
        }

        #region temp code

        /// <summary>
        /// Runs on the schedule manager as a coroutine; yield return www suspends it until the
        /// local file load finishes.
        /// </summary>
        IEnumerator TryGetUserProfilePictureFromFile(object obj)
        {
            string filename = "file:///" + GetCacheFilenameForUser(_userId, _width, _height);

            WWW www = new WWW(filename);

            yield return www;

            // A null error means the cached file loaded, and its texture is answered without
            // contacting Facebook.
            if (www.error == null)
            {
                Fetch(new Ans(_userId, www.texture, ZFacebookAnsCode.Ok, "Successful"));
            }
            else if (_width == 0 && _height == 0)
            {
                // Reached only when both dimensions are 0; if either one is nonzero, the sized
                // overload below is used instead.
                FacebookSNS.Instance().GetUserProfilePicture(_userId);
            }
            else
            {
                FacebookSNS.Instance().GetUserProfilePicture(_userId, _width, _height);
            }
        }

        private string GetCacheFilenameForUser(string userId, int width, int height)
        {
            string filename = JalriNor.Data.ZDataAux.mutableDataPath + "/FacebookPictures/";
            // The leading "/" doubles the separator after "FacebookPictures/"; SaveTextureToFile
            // creates the directory.
            filename += "/userpic_" + userId + "_" + width.ToString() + "_" + height.ToString() + ".png";

            return filename;
        }

        private void SaveTextureToFile(string fileName, Texture2D texture)
        {
            byte[] data = texture.EncodeToPNG();
            // FacebookPictures is created if absent before the file is opened, and FileMode.Create
            // replaces any earlier file with the same name.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            FileStream fs = File.Open(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(data);
            fs.Close();
        }

        #endregion

        /// <summary>
        /// Carries the userId and the texture, which is null on error and on a forced end.
        /// </summary>
        public class Ans : ZFacebookAns
        {
            public string userId;
            public Texture2D texture;

            public Ans(string userId, Texture2D texture, ZFacebookAnsCode code, string description)
                : base(code, description)
            {
                this.userId = userId;
                this.texture = texture;
            }
        }
    }
}

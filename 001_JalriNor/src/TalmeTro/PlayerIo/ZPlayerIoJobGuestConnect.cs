/*
 * Connects to Player.IO without user credentials, authenticating with a shared connection secret,
 * and reports the resulting Client. The app settings job uses it to get an anonymous client before
 * reading the App table.
 */
using JalriNor;
using JalriNor.Skeleton;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// ゲストログインジョブ
    /// </summary>
    public class ZPlayerIoJobGuestConnect : ZPlayerIoJobParallel<ZPlayerIoJobGuestConnect.Ans>
    {
        public class Ans : ZPlayerIoAns
        {
            public Client client;

            public Ans(Client client, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.client = client;
            }
        }

        private string _appId;
        private string _connectionScheme;
        private string _connectionSecret;

        //A

        public ZPlayerIoJobGuestConnect(string guestConnectionSecret)
        {
            // The app id is read from the Player.IO manager's config when the job is constructed,
            // so that config must be set up before the job is created.
            _appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
            _connectionScheme = "public";
            _connectionSecret = guestConnectionSecret;
        }

        //F

        private void OnQuSuccess(Client client)
        {
            TryFetch(new Ans(client, ZPlayerIoAnsCode.Ok, null));
        }

        private void OnQuError(PlayerIOError error)
        {
            TryFetch(new Ans(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error), error));
        }
    
        protected override void DoBegin()
        {
			// Connects through the fixed "public" connection, with fixed user and partner id
			// strings; only the secret passed to the constructor varies between jobs.
			PlayerIO.Connect(_appId, _connectionScheme, "admin", _connectionSecret, "partnerId", OnQuSuccess, OnQuError);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
        {
            outAns = new Ans(null, ansCode, null);
        }
    }
}

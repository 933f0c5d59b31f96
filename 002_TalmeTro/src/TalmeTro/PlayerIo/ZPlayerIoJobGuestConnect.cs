/*
 * Opens a client connection without player credentials through PlayerIO.Connect and answers the
 * resulting Client. Failures are mapped through IoCodeToJobCode the same way ZPlayerIoJobConnect
 * does.
 */
using PlayerIOClient;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobGuestConnect : ZPlayerIoJobParallel<ZPlayerIoJobGuestConnect.Ans>
    {
        string _appId;
        string _connectionScheme;
        string _connectionSecret;
        public ZPlayerIoJobGuestConnect(string guestConnectionSecret) : base()
        {
            // The app id is read from the PlayerIo manager's config when the job is constructed,
            // so that config must already be in place at that point.
            _appId = ZScriptEgoist<ZGDfiPlayerIoManager>.sharedInstance.config.appId;
            _connectionScheme = "public";
            _connectionSecret = guestConnectionSecret;
        }

        private void OnQuSuccess(Client client)
        {
            TryFetch(new ZPlayerIoJobGuestConnect.Ans(client, ZPlayerIoAnsCode.Ok, null));
        }
        private void OnQuError(PlayerIOError error)
        {
            TryFetch(new ZPlayerIoJobGuestConnect.Ans(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error, null, ZPlayerIoAnsCode.Ok), error));
        }

        protected override void DoBegin()
        {
            // Passes the app id, the "public" connection scheme, fixed user and partner strings,
            // and the value given to the constructor as the authentication argument.
            PlayerIO.Connect(_appId, _connectionScheme, "admin", _connectionSecret, "partnerId", new Callback<Client>(OnQuSuccess), new Callback<PlayerIOError>(OnQuError));
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
        {

            outAns = new Ans(null, ansCode, null);
        }

        public class Ans : ZPlayerIoAns
        {
            public Client client;
            public Ans(Client client, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.client = client;
            }
        }
    }
}

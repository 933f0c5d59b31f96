/*
 * Signs a player in with email and password through PlayerIO.QuickConnect.SimpleConnect and
 * answers the connected Client. Success answers Ok with the client. An error answers with no
 * client, the code from IoCodeToJobCode and the PlayerIOError itself. Both results pass through
 * TryFetch, and DoForceFetch answers with the given code without touching the pending connect.
 */
using PlayerIOClient;
using UnityEngine;
using JalriNor;


namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobConnect : ZPlayerIoJobParallel<ZPlayerIoJobConnect.Ans>
    {
        private string _email;
        private string _password;
        private string _appId;

        public ZPlayerIoJobConnect(string appId, string email, string password) : base()
        {
            _email = email;
            _password = password;
            _appId = appId;
        }

        private void OnQuSuccess(Client client)
        {
            TryFetch(new ZPlayerIoJobConnect.Ans(client, ZPlayerIoAnsCode.Ok, null));
        }
        private void OnQuError(PlayerIOError error)
        {
            TryFetch(new ZPlayerIoJobConnect.Ans(null, ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error, null, ZPlayerIoAnsCode.Ok), error));
        }

        protected override void DoBegin()
        {
            // Both callbacks are bound to this job, so whichever the service invokes completes it.
            PlayerIO.QuickConnect.SimpleConnect(_appId, _email, _password,
                                                new Callback<Client>(OnQuSuccess),
                                                new Callback<PlayerIOError>(OnQuError));
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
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

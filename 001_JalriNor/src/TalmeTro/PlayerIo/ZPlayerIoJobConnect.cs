/*
 * Logs a registered user in with app id, email and password through Player.IO QuickConnect and
 * reports the resulting Client. Success carries the client with code Ok. Failure carries a null
 * client, the error and its mapped job code, and a forced finish carries only the given code.
 */
using JalriNor;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobConnect : ZPlayerIoJobParallel<ZPlayerIoJobConnect.Ans>
    {
        public class Ans : ZPlayerIoAns
        {
            public Client client;

            public Ans(Client client, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.client = client;
            }
        }

        private string _email;
        private string _password;
        private string _appId;

        //A

        public ZPlayerIoJobConnect(string appId, string email, string password)
        {
            _email = email;
            _password = password;
            _appId = appId;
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
            // The email is passed as the user identifier, alongside the password as given; both
            // come from the constructor.
            PlayerIO.QuickConnect.SimpleConnect(_appId, _email, _password, OnQuSuccess, OnQuError);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            outAns = new Ans(null, ansCode, null);
        }
    }
}

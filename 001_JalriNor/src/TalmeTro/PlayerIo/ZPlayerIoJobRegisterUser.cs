/*
 * Registers a new Player.IO account through QuickConnect. On success it reports the logged-in
 * Client and raises the login manager's signup event. Registration errors are reduced to one job
 * code by checking the email, username and password messages, in that order.
 */
using JalriNor.Skeleton;
using JalriNor;
using ZGStandard;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobRegisterUser : ZPlayerIoJobParallel<ZPlayerIoJobRegisterUser.Ans>
	{
		public class Ans : ZPlayerIoAns
		{
			public Client client;
			
			public Ans(Client client, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.client = client;
			}
		}

        private string _login;
        private string _password;
        private string _appId;
        private string _eMail;

        //A

		public ZPlayerIoJobRegisterUser(string appId, string login, string password, string email) : base()
        {
			// The constructor delegates to Init, which only copies the four arguments into fields.
			Init(appId, login, password, email);
        }

        //M

        private void Init(string appId, string login, string password, string email)
        {
            _login = login;
            _password = password;
            _appId = appId;
            _eMail = email;
        }

        //F

        private void OnQuSuccess(Client client)
        {
            // isFetched is read before TryFetch, so the signup event fires only if this call is
            // the one that completes the job. A later duplicate success, or a success after a
            // forced finish, raises nothing.
            bool wasFetched = isFetched;
            TryFetch(new Ans(client, ZPlayerIoAnsCode.Ok, null));

            // 初めて成功したときのみ
            if (!wasFetched)
            {
                ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.eventSignupSuccess.Invoke();
            }
        }

        private void OnQuError(PlayerIORegistrationError error)
        {
			ZPlayerIoAnsCode code = ZPlayerIoAnsCode.UnknownError;
			ZPlayerIoAnsCode codeFallback = ZPlayerIoAnsCode.Ok;
			string errorString = null;

			// Only the first non-null message among email, username and password is used, along
			// with its matching fallback code. If none is set, errorString stays null and the
			// fallback stays Ok, and the result is left to IoCodeToJobCode.
			if(null != error.EmailError)
			{
				errorString = error.EmailError;
				codeFallback = ZPlayerIoAnsCode.EmailInvalidAddress;
			}
			else if(null != error.UsernameError)
			{
				errorString = error.UsernameError;
				codeFallback = ZPlayerIoAnsCode.UserNameInvalid;
			}
			else if(null != error.PasswordError)
			{
				errorString = error.PasswordError;
				codeFallback = ZPlayerIoAnsCode.InvalidPassword;
			}
				
			code = ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error, errorString, codeFallback);
			TryFetch(new Ans(null, code, error));
        }

		protected override void DoBegin()
		{
			// The four nulls leave the optional registration arguments empty; login, password and
			// email are sent as passed to the constructor.
			PlayerIO.QuickConnect.SimpleRegister(_appId, _login, _password, _eMail, null, null, null, null, OnQuSuccess, OnQuError);
			Message.Create("notification");
		}

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringQu)
        {
        	outAns = new Ans(null, ansCode, null);
        }
    }
}

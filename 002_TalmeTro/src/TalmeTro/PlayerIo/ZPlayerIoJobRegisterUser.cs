/*
 * Registers a new user with PlayerIO QuickConnect as a parallel job and returns the connected
 * Client. DoBegin starts SimpleRegister. The success callback fetches an Ok answer with the
 * client. The error callback picks the first field-specific message and turns it into a code. A
 * forced fetch answers with no client.
 */
using PlayerIOClient;
using JalriNor.Skeleton;
using TalmeTro;

namespace TalmeTro.PlayerIo
{
	public class ZPlayerIoJobRegisterUser: ZPlayerIoJobParallel<ZPlayerIoJobRegisterUser.Ans>
	{
		public class Ans: ZPlayerIoAns
		{
			public Client client;
			
			public Ans(Client client, ZPlayerIoAnsCode code, PlayerIOError error): base(code, error)
			{
				this.client = client;
			}
		}

		/// <summary>
		/// The four registration values are stored by Init and read only by DoBegin.
		/// </summary>
		string _login;
		string _password;
		string _appId;
		string _eMail;
		
		public ZPlayerIoJobRegisterUser(string appId, string login, string password, string email)
		{
			Init(appId, login, password, email);
		}
		private void Init(string appId, string login, string password, string email)
		{
			_login = login;
			_password = password;
			_appId = appId;
			_eMail = email;
		}
		#region Quick connection events handlers
		private void OnQuSuccess(Client client)
		{
			// The value of isFetched is saved before TryFetch, so the signup event fires only when
			// this callback produced the answer. It does not fire if the job was already
			// force-fetched.
			bool isFetchedPrev = isFetched;
			TryFetch(new Ans(client, ZPlayerIoAnsCode.Ok, null));
			if (!isFetchedPrev) {
				ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.eventSignupSuccess();
			}
		}
		/// <summary>
		/// The email error is checked first, then the username error, then the password error, and
		/// only the first non-null one is used. Its field gives the default code and its text can
		/// refine it. For example, UsernameError "The username is already registered" gives
		/// UserNameInvalid as the default, and the text then turns it into
		/// UserNameAlreadyRegistered. If no field has an error, the default stays Ok and only the
		/// ErrorCode mapping and the text match apply.
		/// </summary>
		private void OnQuError(PlayerIORegistrationError error)
		{
			ZPlayerIoAnsCode code = ZPlayerIoAnsCode.UnknownError;
			ZPlayerIoAnsCode idSrc = ZPlayerIoAnsCode.Ok;
			string ioString = null;
			if (error.EmailError != null) {
				ioString = error.EmailError;
				idSrc = ZPlayerIoAnsCode.EmailInvalidAddress;
			} else if (error.UsernameError != null) {
				ioString = error.UsernameError;
				idSrc = ZPlayerIoAnsCode.UserNameInvalid;
			} else if (error.PasswordError != null) {
				ioString = error.PasswordError;
				idSrc = ZPlayerIoAnsCode.InvalidPassword;
			}
			code = ZPlayerIoAnsCodeUtility.IoCodeToJobCode(error, ioString, idSrc);
			
			// The client is null on error, so callers must check success before using it.
			TryFetch(new Ans(null, code, error));
		}
		#endregion
		
		#region ZIPlayerIoQu implementations
		protected override void DoBegin()
		{
			PlayerIO.QuickConnect.SimpleRegister(_appId,
			                                     _login,
			                                     _password,
			                                     _eMail,
			                                     null,
			                                     null,
			                                     null,
			                                     null,
			                                     OnQuSuccess,
			                                     OnQuError);
			Message.Create("notification");
		}
		/// <summary>
		/// A forced answer has no client and no error, only the supplied code.
		/// </summary>
		protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
		{
			outAns = new Ans(null, ansCode, null);
		}
		#endregion
	}
}

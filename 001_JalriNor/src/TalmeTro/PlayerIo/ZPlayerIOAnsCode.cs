/*
 * Answer codes for PlayerIO jobs: Ok is 0 and Cancelled 1, followed by error kinds covering
 * connection, email, user name, access, auth, registration and game code.
 */
namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// Represents answer code for PlayerIO account.
    /// </summary>
	public enum ZPlayerIoAnsCode
	{
	    Ok,
	    Cancelled,
		UnknownError,
		InternetConnection,
		ValueForKeyNotFound,
		EmailAlreadyRegistered,
		EmailInvalidAddress,
		UserNameTooLong,
		UserNameContainsInvalidCharacters,
		UserNameAlreadyRegistered,
		UserNameInvalid,
		GeneralError,
		AccessDenied,
		InternalError,
		ExternalError,
		UnknownConnection,
		InvalidAuth,
		UnknownUser,
		InvalidPassword,
		InvalidRegistrationData,
        InvalidGameCode
	}
}

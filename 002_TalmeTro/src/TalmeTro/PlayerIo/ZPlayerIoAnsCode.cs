/*
 * Lists the result codes for these jobs, with Ok at 0 and Cancelled at 1, followed by the error
 * kinds.
 */
namespace TalmeTro.PlayerIo
{
	public enum ZPlayerIoAnsCode
	{
		Ok,
		Cancelled,
		UnknownError,
		/// <summary>
		/// InternetConnection has the value 3. The values are implicit, so inserting a member
		/// shifts every later value.
		/// </summary>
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

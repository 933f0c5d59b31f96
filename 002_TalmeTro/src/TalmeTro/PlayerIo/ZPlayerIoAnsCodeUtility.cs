/*
 * Turns PlayerIO failures into ZPlayerIoAnsCode values and those codes into localized message
 * text. IoCodeToJobCode settles the code in three steps: the PlayerIOError's ErrorCode, then an
 * optional forced default, then an exact match on the server's message text. DescriptionFromCode
 * looks the code up in a fixed table of localization ids.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using TalmeTro;

namespace TalmeTro.PlayerIo
{
	/// <summary>
	/// Pairs one answer code with the localization id of its message.
	/// </summary>
	class ZPlayerIoCodeInfo
	{
		public string strId = "DUMMY";
		public ZPlayerIoAnsCode code = ZPlayerIoAnsCode.UnknownError;
		
		public ZPlayerIoCodeInfo(ZPlayerIoAnsCode errorCode, string errorLocalizedId)
		{
			code = errorCode;
			strId = errorLocalizedId;
		}
	}
	public static class ZPlayerIoAnsCodeUtility
	{
		/// <summary>
		/// Ok and UnknownError have no entry here, so DescriptionFromCode gives both of them the
		/// general error text.
		/// </summary>
		static List<ZPlayerIoCodeInfo> _codeDescription = new List<ZPlayerIoCodeInfo>()
		{
			 new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.GeneralError,									"alert_view_message_login_general_error")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InternalError, 									"alert_view_message_login_internal_error")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.AccessDenied, 									"alert_view_message_login_access_denied")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.ExternalError, 									"alert_view_message_login_external_error")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UnknownConnection, 								"alert_view_message_login_unknown_connection")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidAuth, 									"alert_view_message_login_invalid_auth")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UnknownUser, 									"alert_view_message_login_unknown_user")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidPassword, 								"alert_view_message_login_invalid_password")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidRegistrationData, 						"alert_view_message_login_invalid_registration_data")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidGameCode, 								"alert_view_message_login_invalid_game_code")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.EmailAlreadyRegistered, 						"alert_view_message_login_email_already_registered")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.EmailInvalidAddress, 							"alert_view_message_login_email_invalid_address")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameTooLong, 								"alert_view_message_login_user_name_too_long")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameContainsInvalidCharacters, 				"alert_view_message_login_user_name_invelid_charecter")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameAlreadyRegistered, 						"alert_view_message_login_user_name_already_registered")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameInvalid, 								"alert_view_message_login_user_name_invalid")
			,new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InternetConnection, 							"alert_view_message_error_internet_connection")
		};
		
		/// <summary>
		/// Each later step overrides the one before it. If the error's ErrorCode is not one of the
		/// ten handled cases, the code stays UnknownError. For example, a registration error with
		/// the username text "The username was too long" and default UserNameInvalid becomes
		/// UserNameInvalid at the default step, then UserNameTooLong at the text step. A default of
		/// Ok means no override.
		/// </summary>
		public static ZPlayerIoAnsCode IoCodeToJobCode(PlayerIOError playerIoError, string playerIoText = null, ZPlayerIoAnsCode defaultErrorCode = ZPlayerIoAnsCode.Ok)
		{
			ZPlayerIoAnsCode code = ZPlayerIoAnsCode.UnknownError;
			if (playerIoError != null) {
				switch (playerIoError.ErrorCode)
				{
				case ErrorCode.GeneralError:						code = ZPlayerIoAnsCode.GeneralError;				break;
				case ErrorCode.InternalError:						code = ZPlayerIoAnsCode.InternalError;				break;
				case ErrorCode.AccessDenied:						code = ZPlayerIoAnsCode.AccessDenied;				break;
				case ErrorCode.ExternalError:						code = ZPlayerIoAnsCode.ExternalError;				break;
				case ErrorCode.UnknownConnection:					code = ZPlayerIoAnsCode.UnknownConnection;			break;
				case ErrorCode.InvalidAuth:							code = ZPlayerIoAnsCode.InvalidAuth;				break;
				case ErrorCode.UnknownUser:							code = ZPlayerIoAnsCode.UnknownUser;				break;
				case ErrorCode.InvalidPassword:						code = ZPlayerIoAnsCode.InvalidPassword;			break;
				case ErrorCode.InvalidRegistrationData:				code = ZPlayerIoAnsCode.InvalidRegistrationData;	break;
				case ErrorCode.InvalidGameCode:						code = ZPlayerIoAnsCode.InvalidGameCode;			break;
				}
			} else {
				// A null error is read as a lost connection, not as success.
				code = ZPlayerIoAnsCode.InternetConnection;
			}
			
			if (defaultErrorCode != ZPlayerIoAnsCode.Ok) {
				code = defaultErrorCode;
			}

			// The text match runs last, so a known server message wins over both the ErrorCode
			// mapping and the default.
			code = CodeFromPlayerIoString(code, playerIoText);
			
			return code;
		}
		
		public static string DescriptionFromCode(ZPlayerIoAnsCode code)
		{
			// This is the fallback for codes that have no table entry. It is overwritten only when
			// a match is found.
			string ret = ZLocUtility.String("alert_view_message_login_general_error").text;
			foreach (ZPlayerIoCodeInfo info in _codeDescription) {
				if (info.code == code) {
					ret = ZLocUtility.String(info.strId).text;
					break;
				}
			}
			return ret;
		}

		#region Utilities
		/// <summary>
		/// Matching is exact and case-sensitive. Null or unmatched text returns currentCode
		/// unchanged.
		/// </summary>
		private static ZPlayerIoAnsCode CodeFromPlayerIoString(ZPlayerIoAnsCode currentCode, string playerIoErrorStr)
		{
			ZPlayerIoAnsCode code = currentCode;
			if (playerIoErrorStr != null) {
				switch (playerIoErrorStr)
				{
				case "The email address is already registered":			code = ZPlayerIoAnsCode.EmailAlreadyRegistered;				break;
				case "Invalid email address":							code = ZPlayerIoAnsCode.EmailInvalidAddress;				break;
				case "The username is already registered":				code = ZPlayerIoAnsCode.UserNameAlreadyRegistered;			break;
				case "The username contains invalid characters":		code = ZPlayerIoAnsCode.UserNameContainsInvalidCharacters;	break;
				case "The username was too long":						code = ZPlayerIoAnsCode.UserNameTooLong;					break;
				}
			}
			return code;
		}
		#endregion
	}
}

/*
 * Turns the outcome of a PlayerIO call into an answer code, the raw PlayerIOError and a localized
 * message. A caller passes the PlayerIOError and any error text to IoCodeToJobCode, builds a
 * ZPlayerIoAns from the resulting code and error, and the answer's description property then looks
 * up localized text through DescriptionFromCode. A static table built once pairs each handled code
 * with a localization key, and any code missing from that table falls back to the general login
 * error message.
 */
using System;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;
using PlayerIOClient;

namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// Job answer for PlayerIO work; the error may be null, as in the answers that forced fetches
    /// build.
    /// </summary>
    public class ZPlayerIoAns : ZAns   
    {
        //Fields

        PlayerIOError _error = null;
        /// <summary>
        /// The constructor always overwrites this initial value.
        /// </summary>
        ZPlayerIoAnsCode _code = ZPlayerIoAnsCode.UnknownError;


        //Lifecycle

        public ZPlayerIoAns(ZPlayerIoAnsCode code, PlayerIOError error)
        {
            _code = code;
            _error = error;
        }

        //Property

        public override bool isSuccessful
        {
            get
            {
                // Success depends on the code alone, so an answer with code Ok still counts as
                // successful even when an error object is attached.
                return (this.code == ZPlayerIoAnsCode.Ok);
            }
        }


        public ZPlayerIoAnsCode code
        {
            get { return _code; }
        }

        public string description
        {
            // Each read performs a new lookup through the localization utility rather than caching
            // the text.
            get { return ZPlayerIoAnsCodeUtility.DescriptionFromCode(_code); }
        }

        public PlayerIOError error
        {
            get { return _error; }
        }
    }

    /// <summary>
    /// Pairs one answer code with the localization key of its message, for the lookup table below.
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
        /// Searched linearly by DescriptionFromCode, and the first entry whose code matches wins.
        /// </summary>
        static List<ZPlayerIoCodeInfo> _codeDescription;

        /// <summary>
        /// Runs once, before the first use of the class, so the table is filled before any
        /// description is requested; Ok and UnknownError have no entry.
        /// </summary>
        static ZPlayerIoAnsCodeUtility()
        {
            _codeDescription = new List<ZPlayerIoCodeInfo>();

            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.GeneralError,
                "alert_view_message_login_general_error"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InternalError,
                "alert_view_message_login_internal_error"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.AccessDenied,
                "alert_view_message_login_access_denied"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.ExternalError,
                "alert_view_message_login_external_error"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UnknownConnection,
                "alert_view_message_login_unknown_connection"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidAuth,
                "alert_view_message_login_invalid_auth"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UnknownUser,
                "alert_view_message_login_unknown_user"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidPassword,
                "alert_view_message_login_invalid_password"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidRegistrationData,
                "alert_view_message_login_invalid_registration_data"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InvalidGameCode,
                "alert_view_message_login_invalid_game_code"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.EmailAlreadyRegistered,
                "alert_view_message_login_email_already_registered"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.EmailInvalidAddress,
                "alert_view_message_login_email_invalid_address"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameTooLong,
                "alert_view_message_login_user_name_too_long"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameContainsInvalidCharacters,
                "alert_view_message_login_user_name_invelid_charecter"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameAlreadyRegistered,
                "alert_view_message_login_user_name_already_registered"));
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.UserNameInvalid,
                "alert_view_message_login_user_name_invalid"));

            //My own
            _codeDescription.Add(new ZPlayerIoCodeInfo(ZPlayerIoAnsCode.InternetConnection,
                "alert_view_message_error_internet_connection"));
        }

        /// <summary>
        /// The result is decided in three steps, each able to override the one before it: map the
        /// PlayerIO error code, then apply defaultErrorCode, then match the error text. Example: an
        /// error with ErrorCode.InvalidRegistrationData together with the text "Invalid email
        /// address" first maps to InvalidRegistrationData and finally ends as EmailInvalidAddress.
        /// </summary>
        public static ZPlayerIoAnsCode IoCodeToJobCode(PlayerIOError playerIoError,
            string playerIoText = null, ZPlayerIoAnsCode defaultErrorCode = ZPlayerIoAnsCode.Ok)
        {
            // Any PlayerIO error code not listed in the switch leaves this at UnknownError.
            ZPlayerIoAnsCode jobAnsCode = ZPlayerIoAnsCode.UnknownError;

            if (playerIoError != null)
            {
                switch (playerIoError.ErrorCode)
                {
                    case ErrorCode.GeneralError:
                        jobAnsCode = ZPlayerIoAnsCode.GeneralError;
                        break;

                    case ErrorCode.InternalError:
                        jobAnsCode = ZPlayerIoAnsCode.InternalError;
                        break;

                    case ErrorCode.AccessDenied:
                        jobAnsCode = ZPlayerIoAnsCode.AccessDenied;
                        break;

                    case ErrorCode.ExternalError :
                        jobAnsCode = ZPlayerIoAnsCode.ExternalError;
                    break;

                    case ErrorCode.UnknownConnection :
                        jobAnsCode = ZPlayerIoAnsCode.UnknownConnection;
                    break;

                    case ErrorCode.InvalidAuth:
                        jobAnsCode = ZPlayerIoAnsCode.InvalidAuth;
                        break;

                    case ErrorCode.UnknownUser:
                        jobAnsCode = ZPlayerIoAnsCode.UnknownUser;
                        break;

                    case ErrorCode.InvalidPassword:
                        jobAnsCode = ZPlayerIoAnsCode.InvalidPassword;
                        break;

                    case ErrorCode.InvalidRegistrationData:
                        jobAnsCode = ZPlayerIoAnsCode.InvalidRegistrationData;
                        break;

                    case ErrorCode.InvalidGameCode:
                        jobAnsCode = ZPlayerIoAnsCode.InvalidGameCode;
                        break;
                }
            }

            else
            {
                // A missing error object is reported as a connection problem.
                jobAnsCode = ZPlayerIoAnsCode.InternetConnection;
            }

            // Ok serves as the "no override" value; any other default replaces the mapped code,
            // even when the error was null.
            if (defaultErrorCode != ZPlayerIoAnsCode.Ok)
            {
                jobAnsCode = defaultErrorCode;
            }

            // The text match runs last, so a recognized message wins over both the mapped code and
            // the default.
            jobAnsCode = CodeFromPlayerIoString(jobAnsCode, playerIoText);

            return jobAnsCode;
        }

        /// <summary>
        /// Starts from the general login error text, so codes without a table entry, such as Ok or
        /// UnknownError, still get a message.
        /// </summary>
        public static string DescriptionFromCode(ZPlayerIoAnsCode code)
        {
            string description = ZLocUtility.String("alert_view_message_login_general_error").text;

            foreach (var codeInfo in _codeDescription)
            {
                if (codeInfo.code == code)
                {
                    description = ZLocUtility.String(codeInfo.strId).text;
                    break;
                }
            }

            return description;
        }

        /// <summary>
        /// Comparisons are exact and case-sensitive; null or unrecognized text returns currentCode
        /// unchanged.
        /// </summary>
        static ZPlayerIoAnsCode CodeFromPlayerIoString(ZPlayerIoAnsCode currentCode, string playerIoErrorStr)
        {
            ZPlayerIoAnsCode resCode = currentCode;

            if (playerIoErrorStr != null)
            {
                if (playerIoErrorStr == "The email address is already registered")
                {
                    resCode = ZPlayerIoAnsCode.EmailAlreadyRegistered;
                }

                else if (playerIoErrorStr == "Invalid email address")
                {
                    resCode = ZPlayerIoAnsCode.EmailInvalidAddress;
                }

                else if (playerIoErrorStr == "The username is already registered")
                {
                    resCode = ZPlayerIoAnsCode.UserNameAlreadyRegistered;
                }

                else if (playerIoErrorStr == "The username contains invalid characters")
                {
                    resCode = ZPlayerIoAnsCode.UserNameContainsInvalidCharacters;
                }

                else if (playerIoErrorStr == "The username was too long")
                {
                    resCode = ZPlayerIoAnsCode.UserNameTooLong;
                }
            }

            return resCode;
        }
    }
}

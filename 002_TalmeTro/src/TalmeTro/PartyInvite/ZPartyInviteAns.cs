/*
 * Holds the result of a party-invite job. The success flag and error message are set once in the
 * constructor and exposed read-only, with isSuccessful meeting the JalriNor.ZAns contract.
 */
using UnityEngine;

namespace TalmeTro.PartyInvite
{
    public class ZPartyInviteAns :
        JalriNor.ZAns
    {
        private bool _isSuccessful;
        private string _errorMessage;

        public ZPartyInviteAns (bool isSuccessful, string errorMessage)
        {
            _isSuccessful = isSuccessful;
            _errorMessage = errorMessage;
        }

        //=== JalriNor.ZAns

        public override bool isSuccessful
        {
            get {
                return _isSuccessful;
            }
        }

        /// <summary>
        /// Null on success in every job that builds this answer here.
        /// </summary>
        public string errorMessage
        {
            get {
                return _errorMessage;
            }
        }
    }
}

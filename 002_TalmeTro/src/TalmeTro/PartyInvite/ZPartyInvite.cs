/*
 * Plain data record for one party invite. The send job writes it to the database, the check job
 * rebuilds it from loaded rows, and ToString prints each field on its own line.
 */
using UnityEngine;
using System;

namespace TalmeTro.PartyInvite
{
    public class ZPartyInvite
    {
        public string creatorName;
        public string joinerId;
        public string roomName;
        public string serverAddress;
        /// <summary>
        /// Set to local time when the object is constructed.
        /// </summary>
        public DateTime sendTime = DateTime.Now;

        public override string ToString ()
        {
            return string.Format (@"ZPartyInvite:
 creatorName = {0}
 joinerId = {1}
 roomName = {2}
 server = {3}
 sendTime = {4}
",
                                 creatorName,
                                 joinerId,
                                 roomName,
                                 serverAddress,
                                 sendTime);
        }
    }
}

/*
 * Result of a match-make request: besides the answer code it carries the room name, the room's
 * client numbers and the local client's number.
 */
using JalriNor.Photon;

namespace SyviLia.Photon
{
    internal class ZPhotonExAnsMatchMake : ZPhotonAns
    {
        private readonly string _roomName;
        private readonly int[] _roomClientNrs;
        private readonly int _localClientNr;

        #region Constructor

        public ZPhotonExAnsMatchMake(ZPhotonAnsCode ansCode, string roomName, int[] roomClientNrs, int localClientNr)
            : base(ansCode)
        {
            _roomName = roomName;
            // Stores the caller's array without copying it.
            _roomClientNrs = roomClientNrs;
            _localClientNr = localClientNr;
        }

        /// <summary>
        /// Without room data the fields are null, null and -1, so callers must check the answer
        /// code before reading them.
        /// </summary>
        public ZPhotonExAnsMatchMake(ZPhotonAnsCode ansCode)
            : this(ansCode, null, null, -1)
        {
        }
        #endregion

        #region Public properties

        public string roomName
        {
            get
            {
                return _roomName;
            }
        }

        public int[] roomClientNrs
        {
            get
            {
                return _roomClientNrs;
            }
        }

        public int localClientNr
        {
            get { return _localClientNr; }
        }
        #endregion
    }
}

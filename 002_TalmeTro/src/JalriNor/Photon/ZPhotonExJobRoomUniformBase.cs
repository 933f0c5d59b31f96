/*
 * Base for parallel Photon jobs in which the room master and every other client run different
 * coroutines. The constructor copies the room's client numbers into two sets, one of them without
 * the local client, and picks CoMaster or CoSlave once by comparing the local client number with
 * the master number. Subclasses implement both coroutines and reach the chosen one through
 * funcCoroutine, along with the sets and numbers. CreateJobSynchronize hands the same room data to
 * a synchronize job.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SyviLia.Photon;

using JalriNor.Photon;

using Debug = UnityEngine.Debug;

namespace JalriNor.Photon
{
    internal abstract class ZPhotonExJobRoomUniformBase<TAns> : ZPhotonJobParallel<TAns> where TAns : ZPhotonAns
    {
        private readonly HashSet<int> _roomClientNrs;
        private readonly HashSet<int> _otherClientNrs;
        private readonly int _localClientNr;
        private readonly int _roomMasterNr;

        private readonly Func<IEnumerator> _funcCoroutine;

        #region Constructor

        public ZPhotonExJobRoomUniformBase(IEnumerable<int> roomClientNrs, int localClientNr, int roomMasterNr)
        {
            _roomClientNrs = new HashSet<int>(roomClientNrs);
            // Removing the local client leaves the other clients, e.g. room {1, 2, 3} with local 2
            // gives {1, 3}; if the local number is not in the list the two sets end up equal, and
            // duplicate numbers collapse in both.
            _otherClientNrs = new HashSet<int>(roomClientNrs);
            _otherClientNrs.Remove(localClientNr);

            _localClientNr = localClientNr;
            _roomMasterNr = roomMasterNr;

            if (_localClientNr == _roomMasterNr)
            {
                // The delegate binds to the subclass override, so the abstract method runs with
                // the subclass's code whenever the delegate is invoked.
                _funcCoroutine = CoMaster;
            }
            else
            {
                _funcCoroutine = CoSlave;
            }
        }
        #endregion

        #region Protected properties

        /// <summary>
        /// Returns the set itself, so a change made through it also reaches CreateJobSynchronize.
        /// </summary>
        protected HashSet<int> roomClientNrs
        {
            get { return _roomClientNrs; }
        }

        protected HashSet<int> otherClientNrs
        {
            get { return _otherClientNrs; }
        }

        protected int localClientNr
        {
            get { return _localClientNr; }
        }

        protected int roomMasterNr
        {
            get { return _roomMasterNr; }
        }

        protected bool isRoomMaster
        {
            get { return _localClientNr == _roomMasterNr; }
        }

        protected Func<IEnumerator> funcCoroutine
        {
            get { return _funcCoroutine; }
        }
        #endregion

        #region Protected methods

        protected ZPhotonExJobRoomSynchronize CreateJobSynchronize()
        {
            return new ZPhotonExJobRoomSynchronize(_roomClientNrs, _localClientNr, _roomMasterNr);
        }

        protected abstract IEnumerator CoMaster();
        protected abstract IEnumerator CoSlave();
        #endregion
    }
}

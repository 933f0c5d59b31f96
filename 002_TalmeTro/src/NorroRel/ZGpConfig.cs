/*
 * Describes one game session: the mode and medium types, plus a medium def and a mode def. Both
 * defs are typed as object, so readers must cast them to whichever nested def type the creator
 * stored. Slot holds one player's data; FfaDef keeps slots by index and marks which of them belong
 * to this device.
 */
using System;
using System.Collections.Generic;
using TalmeTro;
using JalriNor.Data;
using JalriNor.DotNet;
using JalriNor.Json;

namespace NorroRel
{
    public class ZGpConfig
    {
        #region Nested types

        [Serializable]
        public class Slot
        {
            public ZCharacterType characterType;
            public string playerId;
            public string playerName;
            public string boost;
            public int rating;
            public int valor;
            /// <summary>
            /// Starts empty rather than null, because ZPhotonPlayerInfo's slot constructor calls
            /// ToArray on it.
            /// </summary>
            public List<string> skills = new List<string>();

            public ZSection traitData;
            public bool isBoostingXp;
            public int winCountDuringDay;
        }

        public class LocalDef
        {
        }

        public class NetworkDef
        {
            public string roomName;
            public int[] roomClientNrs;
            public int localClientNr;
            public int roomMasterNr;
            public Dictionary<int, SyviLia.Photon.ZPhotonPlayerInfo> dictPlayersInfo;
        }

        public class PseudonetworkDefs
        {
            public int aiBotsCount;
        }

        public class FfaDef
        {
            public ZArenaNum arenaNum;

            public float matchDuration = ZConst.ffaMatchDuration4;

            /// <summary>
            /// The constructor argument only sets the initial capacity; more slots than
            /// ZConst.maxSlotsCount can still be added.
            /// </summary>
            private readonly Dictionary<int, ZGpConfig.Slot> _slots =
                new Dictionary<int, ZGpConfig.Slot>(ZConst.maxSlotsCount);

            public List<int> localSlotIndexes
            {
                get
                {
                    return _localSlotIndexes;
                }
            }

            private readonly List<int> _localSlotIndexes = new List<int>();

            /// <summary>
            /// Builds a new list on each read, in the order of localSlotIndexes; an index with no
            /// slot set makes the dictionary indexer throw KeyNotFoundException.
            /// </summary>
            public List<ZGpConfig.Slot> localSlots
            {
                get
                {
                    var localSlots = new List<ZGpConfig.Slot>();
                    foreach (var localSlotIndex in localSlotIndexes)
                    {
                        localSlots.Add(_slots[localSlotIndex]);
                    }
                    return localSlots;
                }
            }

            /// <summary>
            /// Throws KeyNotFoundException for an index that was never set.
            /// </summary>
            public ZGpConfig.Slot GetSlot(int slotId)
            {
                return _slots[slotId];
            }

            /// <summary>
            /// Overwrites any slot already stored at that index.
            /// </summary>
            public void SetSlot(int slotIndex, ZGpConfig.Slot slot)
            {
                _slots[slotIndex] = slot;
            }

            /// <summary>
            /// Exposes the dictionary itself, so changes through it are seen by GetSlot and
            /// localSlots.
            /// </summary>
            public Dictionary<int, ZGpConfig.Slot> slots
            {
                get
                {
                    return _slots;
                }
            }
        }

        public class TrainingDef
        {
            public Slot localSlot = new Slot();
        }

        public class ChallengeDef
        {
            public Slot localSlot = new Slot();
        }
        #endregion

        #region Public fields

        public ZGpModeType modeType;

        public ZMediumType mediumType;

        public object mediumDef;
        public object modeDef;
        #endregion

        #region Public properties

        /// <summary>
        /// Only the Local medium counts here; ZMediumTypeUtility tests for Network and
        /// PseudoNetwork.
        /// </summary>
        public bool isLocal
        {
            get { return mediumType == ZMediumType.Local; }
        }
        #endregion
    }
}

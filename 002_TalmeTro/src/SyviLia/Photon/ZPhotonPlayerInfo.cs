/*
 * One player's data in the form sent over Photon: the fields of ZGpConfig.Slot plus slotMasterNr.
 * It converts from a Slot, with skills copied into an array, and back into a new Slot. The Slot
 * side has no slotMasterNr, so that value is lost on the way back.
 */
using System.Linq;
using System.Collections.Generic;

using NorroRel;
using JalriNor.Data;

using JalriNor.Json;
using TalmeTro;
using JalriNor.DotNet;
using JalriNor.Unity3d;
using UnityEngine;
using SyviLiaClient;
using JalriNor.ZConsole;
using JalriNor.Mono;
using JalriNor.AppFramework;
using JalriNor.Collections;


namespace SyviLia.Photon
{
    public class ZPhotonPlayerInfo
    {
        /// <summary>
        /// Not part of ZGpConfig.Slot; set only by the slot constructor or directly.
        /// </summary>
        public int slotMasterNr;
        public int valor;

        public NorroRel.ZCharacterType characterType;

        public string playerId;
        public string playerName;
        public int rating;
        public string[] skills;
        public string boost;

        public ZSection traitData;
        public bool isBoostingXp;
        public int winCountDuringDay;

        public ZPhotonPlayerInfo()
        {
        }

        /// <summary>
        /// slot.skills must not be null because ToArray is called on it; the slot's default is an
        /// empty list.
        /// </summary>
        public ZPhotonPlayerInfo(ZGpConfig.Slot slot, int slotMasterNr)
        {
            this.slotMasterNr = slotMasterNr;

            characterType = slot.characterType;

            playerId = slot.playerId;
            playerName = slot.playerName;
            rating = slot.rating;
            valor = slot.valor;
            skills = slot.skills.ToArray();
            boost = slot.boost;

            // traitData is shared with the slot, not copied.
            traitData = slot.traitData;
            isBoostingXp = slot.isBoostingXp;
            winCountDuringDay = slot.winCountDuringDay;
        }

        /// <summary>
        /// Shallow copy: the clone shares the skills array and traitData with this instance.
        /// </summary>
        public ZPhotonPlayerInfo Clone()
        {
            return (ZPhotonPlayerInfo)this.MemberwiseClone();
        }

        public override string ToString()
        {
            string resultString;
            resultString = string.Format("master={0},character={1},skills=[{2}],boost=[{3}],traits={4}"
                , slotMasterNr, characterType, skills.ToCommaString(), boost, traitData);
            return resultString;
        }

        /// <summary>
        /// Throws ArgumentNullException if skills is null, as it is after the parameterless
        /// constructor until it is set.
        /// </summary>
        public ZGpConfig.Slot CreateSlot()
        {
            return new ZGpConfig.Slot
            {
                characterType = characterType,

                playerId = playerId,
                playerName = playerName,
                rating = rating,
                valor = valor,

                boost = boost,

                skills = new List<string>(skills),

                traitData = traitData,
                isBoostingXp = isBoostingXp,
                winCountDuringDay = winCountDuringDay
            };
        }
    }
}

/*
 * Maps the three arena enum values to their scene names and back through one bidirectional
 * dictionary, so both lookups stay consistent.
 */
using JalriNor.Collections;

namespace NorroRel
{
    internal static class ZGpArenaNumAux
    {
        private static readonly ZBiDictionary<ZArenaNum, string> _numToName =
            new ZBiDictionary<ZArenaNum, string>
            {
                {ZArenaNum.Manor1, "scene_manor_1"},
                {ZArenaNum.Manor2, "scene_manor_2"},
                {ZArenaNum.Manor3, "scene_manor_3"}
            };
        
        public static string ToName(ZArenaNum arenaNum)
        {
            return _numToName[arenaNum];
        }

        public static ZArenaNum FromName(string arenaName)
        {
            return _numToName[arenaName];
        }
    }
}

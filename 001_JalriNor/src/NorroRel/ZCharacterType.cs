/*
 * Four character kinds, numbered 0 to 3 in declared order.
 */
using UnityEngine;

namespace NorroRel
{
    public enum ZCharacterType
    {
        Wolf,
        Grim,
        Vampire,
        Bigfoot,
    }
}
// EOF

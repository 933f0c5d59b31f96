/*
 * Lists selectable menu characters; the trailing Count equals the number of entries, five.
 */
using System.Collections.Generic;

using JalriNor;
using JalriNor.Collections;

public enum ZGDfiMenuCharacterType
{
    Random   = 0,
    Wolf     = 1,
    Grim     = 2,
    Vampire  = 3,
    Bigfoot  = 4,

	Count
}

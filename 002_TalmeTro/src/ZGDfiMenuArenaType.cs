/*
 * Lists the menu's arena choices, with Random and None last.
 */
using System;


internal enum ZGDfiMenuArenaType
{
 Manor1,
 Manor2,
 Manor3,
 Graveyard1,
 Spaceship1,
 Random,
 None
}

/*
 * Lists the selectable characters, with Random and None placed after the four named ones.
 */
using System;


public enum SyviLiaMenuCharacterType
{
 Wolf,
 Grim,
 Vampire,
 Bigfoot,
 Random,
 None
}

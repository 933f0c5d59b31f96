/*
 * Declares a ZDhudModule subclass that adds no members of its own.
 */
using JalriNor.Global.Dhud;
using UnityEngine;

class ZGDfiDhudModulePlayerIo : ZDhudModule {
}

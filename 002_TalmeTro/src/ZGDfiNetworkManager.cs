/*
 * Declares a ZScriptGlob-derived manager with no members of its own.
 */
using UnityEngine;

class ZGDfiNetworkManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiNetworkManager> {
}

/*
 * Declares a ZGDfiAction subtype that adds no members or behavior of its own.
 */
using UnityEngine;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiActionChangeLabel : ZGDfiAction
{
}

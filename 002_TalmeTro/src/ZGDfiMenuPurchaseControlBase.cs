/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Potato;
using UnityEngine;

class ZGDfiMenuPurchaseControlBase : MonoBehaviour
{
}

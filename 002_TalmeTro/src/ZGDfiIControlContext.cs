/*
 * Lockable through ZILockable, and reports which ZGDfiControlContext.ContextType it is.
 */
using UnityEngine;
using JalriNor.Skeleton;

internal interface ZGDfiIControlContext : ZILockable
{
	ZGDfiControlContext.ContextType type { get; }
}

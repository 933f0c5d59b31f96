// ------------------------------------------------------------------------------
//
// Description:	Interface is responsible for character behavior
//
// ------------------------------------------------------------------------------

using UnityEngine;
using System;

/// <summary>
/// Each mode is identified by a struct enum value and must itself implement IComparable, so lists
/// of modes can be sorted with the standard comparer.
/// </summary>
public interface ZGDfiIActorMode<TEnumMode>:
	IComparable
where TEnumMode : struct, IComparable
{
	// PROPERTIES
	TEnumMode type { get; }
	int priority { get; }
	bool isWaitingForActivation { get; }

	// METHODS
	void Activate();
	void Deactivate();
	void Update();
}

/*
 * Returns whether it handled the given ZGDfiEgCondition, in try-style.
 */
using UnityEngine;

internal interface ZGDfiIEgHandler
{
	// METHODS
	bool TryHandleEndGame(ZGDfiEgCondition egCondition);
}

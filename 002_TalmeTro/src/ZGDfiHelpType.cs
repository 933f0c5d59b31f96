/*
 * None is 0, the default value, and Movement, Attack and Defence follow as 1 to 3.
 */
using UnityEngine;

internal enum ZGDfiHelpType
{
	None,
	Movement,
	Attack,
	Defence
}

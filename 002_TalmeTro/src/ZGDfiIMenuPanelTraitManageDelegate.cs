/*
 * A single parameterless callback that asks for the traits to be reset.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelTraitManageDelegate
{
	void HandleTraitReset();
}

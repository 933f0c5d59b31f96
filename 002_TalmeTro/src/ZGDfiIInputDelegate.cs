/*
 * Called on clicks and on text changes, each time with the input that raised it.
 */
using UnityEngine;

internal interface ZGDfiIInputDelegate
{
	void HandleInputClick(ZGDfiInput input);
	void HandleChangeText(ZGDfiInput input);
}

/*
 * Generic button callbacks: clicks carry a tag, and presses carry a pressed flag.
 */
using UnityEngine;

public interface ZGDfiIButtonDelegate<TEnum>
{
	void OnClick(TEnum buttonType, object buttonTag);
	void OnPress(TEnum buttonType, bool isPressed);
}

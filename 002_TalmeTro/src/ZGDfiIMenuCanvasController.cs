/*
 * A canvas with a screen type that is shown with an untyped context and later hidden.
 */
using UnityEngine;

internal interface ZGDfiIMenuCanvasController
{
	// PROPERTIES
	ZGDfiMenuScreenType canvasType { get; }
	
	// METHODS
	void Show(object context);
	void Hide();
}

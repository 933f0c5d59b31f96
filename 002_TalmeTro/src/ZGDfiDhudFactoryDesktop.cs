using UnityEngine;

using JalriNor.UnityAux;

/// <summary>
/// Create the DF in-game Head Up Display (DHUD) -- for Desktop/Laptop App
/// (Windows & Mac OSX)
/// </summary>
class ZGDfiDhudFactoryDesktop : ZGDfiDhudFactory
{
	/// <param name="uiFont">our bitmap  font</param>
	/// <param name="unityLayer">Unity Layer to use for all game objects
	/// created</param>
	public ZGDfiDhudFactoryDesktop(UIFont uiFont, int unityLayer)
		: base(uiFont, unityLayer)
	{
	}

	// ---------------------------------------------------------------
	//	ABSTRACT PROPERTIES and METHODS
	// ---------------------------------------------------------------

	protected override Vector2 defaultItemSize {
		get { return new Vector2(100.0f, 28.0f); }
	}

	protected override float defaultFontSize {
		get { return 32; }
	}

	protected override float menuPathFontSize {
		get { return 32; }
	}

	protected override int itemMaxTextLength {
		get { return 20; }
	}

	protected override int menuPathMaxLength {
		get { return 18; }
	}

	public override ZGDfiFilledRect CreateDhudBackground()
	{
		GameObject background = new GameObject("background");
		ZGDfiFilledRect sprite = background.AddComponent<ZGDfiFilledRect>();
		// Black at 60% alpha dims the game behind the menu while keeping it visible.
		sprite.color = new Color(0, 0, 0, 0.60f);
		sprite.pivot = Vector3.zero;
		sprite.transform.localPosition = new Vector3(-11, 28, 0.01f);
		// Pivot at zero plus a negative y scale makes the 320-wide rect grow downward from its
		// origin, covering y 28 down to -572.
		sprite.transform.localScale = new Vector3(320, -600);
		// Applied after the component is added, so the whole object tree sits on the DHUD layer.
		background.SetLayerRecursively(unityLayerDhud); 
		return sprite;
	}

	protected override void AddLayout(ZGDfiDhudMenu menu)
	{
		ZGDfiDhudLayoutDesktop dhudLayout =
			menu.gameObject.AddComponent<ZGDfiDhudLayoutDesktop>();
		dhudLayout.labelTitleSpacing = 10;
		dhudLayout.buttonBackSpacing = 10;
		dhudLayout.itemPlainSpacing = 10;
		menu.layout = dhudLayout;
	}
} // end class ZGDfiDhudFactoryDesktop

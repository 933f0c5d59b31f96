/*
 * Builds the mobile head-up display by giving the base factory larger item and font sizes, a
 * translucent black background and a paged layout. AddLayout attaches a mobile layout to the menu,
 * gives it a "panels" child object and one visible first panel, and sets up the up and down
 * buttons before making it the menu's layout.
 */
using UnityEngine;

using JalriNor.UnityAux;

/// <summary>
/// Create the DF in-game Head Up Display (DHUD) -- for Mobile (Phone / Pad)
/// </summary>
class ZGDfiDhudFactoryMobile : ZGDfiDhudFactory
{
	/// <param name="uiFont">our bitmap  font</param>
	/// <param name="unityLayer">Unity Layer to use for all game objects
	/// created</param>
	public ZGDfiDhudFactoryMobile(UIFont uiFont, int unityLayer)
		: base(uiFont, unityLayer)
	{
	}

	// ---------------------------------------------------------------
	//	ABSTRACT PROPERTIES and METHODS
	// ---------------------------------------------------------------

	protected override Vector2 defaultItemSize {
		get { return new Vector2(190.0f, 48.0f); }
	}

	protected override float defaultFontSize {
		get { return 36; }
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
		sprite.color = new Color(0, 0, 0, 0.60f);
		sprite.pivot = Vector3.zero;
		sprite.transform.localPosition = new Vector3(-11, 28, 0.01f);
		// With a zero pivot and a negative y scale, the rect reaches downward from its position,
		// 470 units wide and 720 tall.
		sprite.transform.localScale = new Vector3(470, -720);
		background.SetLayerRecursively(unityLayerDhud); 
		return sprite;
	}

	protected override void AddLayout(ZGDfiDhudMenu menu)
	{
		ZGDfiDhudLayoutMobile dhudLayout = menu.gameObject.AddComponent<ZGDfiDhudLayoutMobile>();
		// Nine slots of 60 units make 540 units of panel height; starting from the panels offset
		// of -125, that reaches -665, just above the down button at -690.
		dhudLayout.maxPanelItemCount = 9;
		dhudLayout.panelSlotHeight = 60;
		dhudLayout.labelTitlePosition = new Vector2(0, -30);
		dhudLayout.buttonBackPosition = new Vector2(0, -70);
		dhudLayout.buttonUpPosition = new Vector2(180, -115);
		dhudLayout.buttonDownPosition = new Vector2(180, -690);

		GameObject goPanels = new GameObject("panels");
		goPanels.transform.parent = dhudLayout.transform;
		goPanels.transform.LocalReset();
		goPanels.transform.SetLocalPosition(0, -125, 0);
		dhudLayout.goPanels = goPanels;
		
		ZGDfiDhudLayoutMobilePanel firstPanel = dhudLayout.AddPanel();
		dhudLayout.visiblePanel = firstPanel;

		// Both buttons show ">"; their calls differ only in the last argument, -90 against 90.
		ZGDfiDhudItemButton btnUp = CreateCenteredButton(
			">", null, null, 60, 35, 40, -90);
		dhudLayout.SetupButtonUp(btnUp);
		ZGDfiDhudItemButton btnDown = CreateCenteredButton(
			">", null, null, 60, 35, 40, 90);
		dhudLayout.SetupButtonDown(btnDown);

		menu.layout = dhudLayout;
	}
} // end class ZGDfiDhudFactoryMobile

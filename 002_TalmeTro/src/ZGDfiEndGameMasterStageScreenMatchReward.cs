/*
 * A stage that shows its configured menu screen while holding a menu lock, and that hands any
 * direction click to the master so it can move to the neighbouring stage. Clicks are the exception
 * while the Upgrade screen is open: they are reported unhandled and left to the menu.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.ObjectModel;
using JalriNor.DotNet;

class ZGDfiEndGameMasterStageScreenMatchReward : ZGDfiEndGameMasterStage
{
	public ZGDfiMenuScreenType screenType;

	protected override void DoBegin(ZDirWay dirWay, object context = null)
	{
		ZScriptController<ZGDfiMenuController>.Find().PushScreenLock(this, false);

		if (!owner.menuController.IsScreenShown(screenType))
		{
			// Moving backward navigates with Unknown instead of this stage's screen, and
			// navigation is skipped if the screen is already shown.
			ZGDfiMenuScreenType safeScreenType = (dirWay == ZDirWay.Forward) ? screenType : ZGDfiMenuScreenType.Unknown;
			owner.menuController.NavigateStrong(dirWay, safeScreenType, context);
		}
	}

	protected override void DoEnd()
	{
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
	}

	protected override ZIJob DoCancel()
	{
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);

		return null;
	}

	public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
	{
		bool isHandled = false;

		ZGDfiMenuController menu = ZScriptController<ZGDfiMenuController>.Find();
		// While the Upgrade screen is open, false is returned so the click stays with the menu.
		if (menu.screenShown.screenType != ZGDfiMenuScreenType.Upgrade)
		{
			owner.SwitchStage(this, dirWay, context);

			isHandled = true;
		}

		return isHandled;
	}
}

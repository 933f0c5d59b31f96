/*
 * Shows one menu screen as a stage and holds the flow there until a screen navigation click
 * switches stage. A screen lock is pushed on begin and popped on both end and cancel, so push and
 * pop stay balanced.
 */
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;
using TalmeTro;

internal class ZGDfiMatchMasterStageScreen : ZGDfiMatchMasterStage {
	public ZGDfiMenuScreenType screenType;

	////

	protected override void DoBegin(ZDirWay dirWay) {
		ZScriptController<ZGDfiMenuController>.Find().PushScreenLock(this, false);

		// If the screen is already up, no navigation happens. Going backward navigates with
		// Unknown rather than this screen type.
		if (!owner.menuController.IsScreenShown(screenType)) {
			ZGDfiMenuScreenType screenTypeToShow = (dirWay == ZDirWay.Forward) ?
				screenType : ZGDfiMenuScreenType.Unknown;
			owner.menuController.NavigateStrong(dirWay, screenTypeToShow);
		}
	}

	protected override void DoEnd() {
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
	}

	protected override JalriNor.ZIJob DoCancel() {
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
		return null;
	}

	/// <summary>
	/// Unlike the setup stages, begin does not switch stage; this click handler is what moves the
	/// flow on.
	/// </summary>
	public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null) {
		owner.SwitchStage(this, dirWay);
		return true;
	}
}

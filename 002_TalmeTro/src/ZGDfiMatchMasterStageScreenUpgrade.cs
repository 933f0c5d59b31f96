/*
 * Shows the upgrade screen for the current gamer's character. A Random character has nothing to
 * upgrade, so the stage is passed straight through in the same direction. Otherwise the stage
 * stays until a screen navigation click switches it. The screen lock pushed on begin is popped on
 * end or cancel, even when the stage was skipped.
 */
using JalriNor.Model;
using JalriNor.Skeleton;
using TalmeTro;

internal class ZGDfiMatchMasterStageScreenUpgrade : ZGDfiMatchMasterStage {
	public ZGDfiMenuScreenType screenType;
	ZGDfiMenuScreenUpgradeController _screenUpgradeController;
	ZGDfiMenuCharacterType _curGamerCharacter;

	////

	protected override void DoBegin(ZDirWay dirWay) {
		ZScriptController<ZGDfiMenuController>.Find().PushScreenLock(this, false);
		ZGDfiMatchMasterModuleFfa moduleFfa = owner.GetModule<ZGDfiMatchMasterModuleFfa>();
		ZGDfiMatchMasterModuleFfa.PlayerData curGamer = moduleFfa.localPlayers[0];
		_curGamerCharacter = curGamer.characterType;

		// Random is decided only when the match starts, so there is no specific character to
		// upgrade.
		if (_curGamerCharacter != ZGDfiMenuCharacterType.Random) {
			ZGDfiMenuScreenType screenTypeToShow = (dirWay == ZDirWay.Forward) ?
				screenType : ZGDfiMenuScreenType.Unknown;
			owner.menuController.NavigateStrong(dirWay, screenTypeToShow);
			ZGDfiMenuScreenBaseController screenShown = owner.menuController.screenShown;
			// Uses `as`, so this is null if the shown screen is not an upgrade screen.
			_screenUpgradeController = (screenShown as ZGDfiMenuScreenUpgradeController);
		} else {
			owner.SwitchStage(this, dirWay);
		}
	}

	protected override void DoEnd() {
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
	}

	protected override JalriNor.ZIJob DoCancel() {
		ZScriptController<ZGDfiMenuController>.Find().PopScreenLock(this);
		return null;
	}

	public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null) {
		owner.SwitchStage(this, dirWay);
		return true;
	}
}

/*
 * On begin, navigates the menu to screenType when moving backward and to Unknown otherwise, then
 * cancels and destroys the whole flow.
 */
using JalriNor.Model;

class ZGDfiCharacterManageMasterStageCancel : ZGDfiCharacterManageMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(ZDirWay dirWay, object context = null)
    {
        var newScreenType = (ZDirWay.Backward == dirWay) ?
              this.screenType
            : ZGDfiMenuScreenType.Unknown;

        base.owner.menuController.NavigateStrong(dirWay, newScreenType, context);

        base.owner.Cancel();
    }
}

/*
 * Presents one menu screen as a stage and turns every screen-way click into a stage switch in that
 * direction.
 */
using JalriNor.DotNet;
using JalriNor.Model;

class ZGDfiCharacterManageMasterStageScreen : ZGDfiCharacterManageMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(ZDirWay dirWay, object context = null)
    {
        // Skips navigation when the screen is already up. Otherwise, forward shows screenType and
        // backward passes Unknown.
        if (!owner.menuController.IsScreenShown(screenType))
        {
            var newScreenType = (ZDirWay.Forward == dirWay) ?
                  this.screenType
                : ZGDfiMenuScreenType.Unknown;

            base.owner.menuController.NavigateStrong(dirWay, newScreenType, context);
        }
    }

    protected override void DoEnd()
    {
    }

    protected override JalriNor.ZIJob DoCancel()
    {
        return null;
    }

    public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null)
    {
        this.owner.SwitchStage(this, dirWay);
        return true;
    }
}

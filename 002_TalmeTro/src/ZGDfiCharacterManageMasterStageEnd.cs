/*
 * On begin, navigates to screenType unless it is Unknown, then ends the flow, which saves the menu
 * config and destroys the master.
 */
using JalriNor.Model;

class ZGDfiCharacterManageMasterStageEnd : ZGDfiCharacterManageMasterStage
{
    public ZGDfiMenuScreenType screenType;

    protected override void DoBegin(ZDirWay dirWay, object context = null)
    {
        if (ZGDfiMenuScreenType.Unknown != screenType)
        {
            base.owner.menuController.NavigateStrong(dirWay, screenType, context);
        }
        base.owner.End();
    }
}

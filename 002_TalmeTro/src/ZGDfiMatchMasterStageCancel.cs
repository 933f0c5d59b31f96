/*
 * Cancels the owner, first navigating the menu to the configured screen if one is set and not
 * already shown.
 */
using UnityEngine;

using JalriNor;
using JalriNor.Model;

using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageCancel : ZGDfiMatchMasterStage
{
    public ZGDfiMenuScreenType screenType;

    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        if (screenType != ZGDfiMenuScreenType.Unknown && !owner.menuController.IsScreenShown(screenType))
        {
            // Going forward opens screenType; going backward passes Unknown to NavigateStrong.
            var menuScreen = dirWay == ZDirWay.Forward ? screenType : ZGDfiMenuScreenType.Unknown;
            owner.menuController.NavigateStrong(dirWay, menuScreen);
        }

        owner.Cancel();
    }
}

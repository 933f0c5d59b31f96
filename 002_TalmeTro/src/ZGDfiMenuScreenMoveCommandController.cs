/*
 * Runs the move command screen. Showing it turns on the camera state for the clipping text,
 * activates the auto-scrolling panel and re-localizes every child label that has a text key;
 * hiding turns the camera state and panel off again. Back navigates strongly backward with no
 * target screen, Controls opens the Help panel, and presses are ignored.
 */
using UnityEngine;
using JalriNor.Model;

internal class ZGDfiMenuScreenMoveCommandController : 
    ZGDfiMenuScreenBaseController,
    ZGDfiIButtonDelegate<ZGDfiMenuScreenMoveCommandBtn.BtnType>
{
    public ZGDfiAutoScrollablePanel autoScrollablePanel;
    public Transform trCameraClippingText;

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.MoveCommand; }
    }

    protected override void DoStart()
    {
    }

    protected override void DoShow(object context)
    {
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, true);
        autoScrollablePanel.Activate();

        var txtsAll = GetComponentsInChildren<ZGDfiLabel>();
        foreach (var txt in txtsAll)
        {
            // Labels without a key keep their current text, while each keyed label is looked up
            // again on every show.
            if (!string.IsNullOrEmpty(txt.textKey))
            {
                txt.SetLocalizedText(TalmeTro.ZLocUtility.String(txt.textKey));
            }
        }
    }

    protected override void DoHide()
    {
        ZGDfiMenuTools.ChangeCameraState(trCameraClippingText, false);
        autoScrollablePanel.Deactivate();
    }

    public void OnClick(ZGDfiMenuScreenMoveCommandBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenMoveCommandBtn.BtnType.Back:
                menuController.NavigateStrong(ZDirWay.Backward, ZGDfiMenuScreenType.Unknown, null);
                break;

            case ZGDfiMenuScreenMoveCommandBtn.BtnType.Controls:
                menuController.ChangePanelState(ZGDfiMenuPanelType.Help, true);
                break;
        }
    }

    public void OnPress(ZGDfiMenuScreenMoveCommandBtn.BtnType buttonType, bool isPressed)
    {
    }
}

/*
 * Credits screen. Showing it switches on the camera state of trCameraClippingText through
 * ZGDfiMenuTools and starts the auto-scrolling panel. Hiding it switches both off again, so they
 * stay paired across visits. Back navigates backward.
 */
using UnityEngine;

internal class ZGDfiMenuScreenCreditsController : ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiMenuScreenCreditsBtn.BtnType>
{
    public ZGDfiAutoScrollablePanel autoScrollablePanel;

    public Transform trCameraClippingText;

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.Credits; }
    }

    #region ZGDfiMenuScreenController

    /// <summary>
    /// Nothing to cache; both references arrive as public fields.
    /// </summary>
    protected override void DoStart()
    {
    }

    protected override void DoShow(object context)
    {
        ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, true);
        this.autoScrollablePanel.Activate();
    }

    protected override void DoHide()
    {
        ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, false);
        this.autoScrollablePanel.Deactivate();
    }

    #endregion

    #region ZGDfiIButtonDelegate<ZGDfiMenuScreenCreditsBtn.BtnType>

    public void OnClick(ZGDfiMenuScreenCreditsBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenCreditsBtn.BtnType.Back:
                // Strong backward navigation with Unknown as the screen type, unlike the weak
                // backward navigation used on the character manage screen.
                this.menuController.NavigateStrong(JalriNor.Model.ZDirWay.Backward, ZGDfiMenuScreenType.Unknown, null);
                break;
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuScreenCreditsBtn.BtnType buttonType, bool isPressed)
    {

    }

    #endregion
}

using UnityEngine;

internal class ZGDfiOverlayCopyright : ZGDfiOverlayBaseLabel
{
    #region unity
    protected override void DoStart()
    {
        text = "copyright CalmeRo Games 2014";
        // Created hidden; something else has to activate it.
        gameObject.SetActiveRecursively(false);
    }
    #endregion
}

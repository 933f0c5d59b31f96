/*
 * Overlay label that DoStart fills with the full version string and then deactivates along with
 * its children.
 */
using UnityEngine;

using TalmeTro;

internal class ZGDfiOverlayVersionLabel : ZGDfiOverlayBaseLabel
{
    #region unity
    protected override void DoStart()
    {
        text = ZConst.versionFull;
        gameObject.SetActiveRecursively(false);
    }
    #endregion
}

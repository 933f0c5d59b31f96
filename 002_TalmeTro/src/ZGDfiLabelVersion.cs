/*
 * Sets the ZGDfiLabel on the same object to the full version string at start, as an unlocalized
 * dev string.
 */
using UnityEngine;

using TalmeTro;

internal class ZGDfiLabelVersion : MonoBehaviour
{
    private ZGDfiLabel _label = null;

    #region mono
    public void Start()
    {
        _label = GetComponent<ZGDfiLabel>();
        _label.SetLocalizedText(ZLocUtility.DevString(ZConst.versionFull));
    }
    #endregion
}

using FF;
using FF.Attributes;
using FF.Utility;
using UnityEngine;

/// <summary>
/// Menu move item.
/// </summary>
internal class ZGDfiMenuMoveItem : MonoBehaviour
{
    /// <summary>
    /// Set in the scene to tag what kind of movable menu item this object is.
    /// </summary>
    public ZGDfiMenuMoveItemType moveItemType;
}

using UnityEngine;

/// <summary>
/// Menu screen observer.
/// </summary>
internal class ZGDfiMenuScreenObserver : MonoBehaviour
{
    /// <summary>
    /// Called with true on Show and false on Hide; the base does nothing.
    /// </summary>
    public virtual void Observe(ZGDfiMenuScreenBaseController controller, bool isActive)
    {
    }
}

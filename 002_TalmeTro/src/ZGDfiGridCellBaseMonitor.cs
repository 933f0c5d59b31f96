/*
 * Checks each frame whether the object is visible to its ancestor camera and, when that flips,
 * asks the subclass through DoChangeLock to lock it while hidden or unlock it once shown.
 */
using UnityEngine;

using Logger = JalriNor.ZGLogger;

internal class ZGDfiGridCellBaseMonitor : MonoBehaviour
{
    private Camera _camera;
    private bool _isVisible;

    public void Start()
    {
        _camera = ZGDfiMenuTools.GetAncestor<Camera>(transform);
        DoStart();
    }

    public void Update()
    {
        bool isVisible = ZGDfiMenuTools.IsGoVisible(_camera, gameObject);
        // _isVisible starts false, so an object visible at once gets an unlock on its first Update
        // while a hidden one gets no call.
        if(_isVisible != isVisible)
        {
            DoChangeLock(!isVisible);
            _isVisible = isVisible;
        }
    }

    protected virtual void DoStart() { }
    protected virtual void DoChangeLock(bool shouldLock) { }
}

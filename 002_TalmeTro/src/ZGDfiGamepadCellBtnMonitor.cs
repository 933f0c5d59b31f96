/*
 * Keeps the attached button locked while its object is not visible to the nearest ancestor camera.
 * Start locks it at once because visibility starts false, and Update rewrites the lock only on a
 * change.
 */
using UnityEngine;
using TalmeTro;

class ZGDfiGamepadCellBtnMonitor : MonoBehaviour {
    ZGDfiButton _btn;
    Camera _camera;
    bool _isVisible = false;

    #region Monobehaviour

    public void Start() {
        _btn = GetComponent<ZGDfiButton>();
        _camera = ZGDfiMenuTools.GetAncestor<Camera>(transform);
        _btn.isLocked = !_isVisible;
    }
    public void Update() {
        var vis = ZGDfiMenuTools.IsGoVisible(_camera, gameObject);
        if (_isVisible != vis) {
            _btn.isLocked = !vis;
            _isVisible = vis;
        }
    }

    #endregion
}

/*
 * Wraps one options row and exposes its button and label, looking each up among the children when
 * the inspector field is not set.
 */
using UnityEngine;

class ZGDfiMenuScreenOptionsItem : MonoBehaviour
{
    [SerializeField] private ZGDfiMenuScreenOptionsBtn _button;
    [SerializeField] private ZGDfiLabel _label;

    public ZGDfiMenuScreenOptionsBtn button
    {
        get
        {
            TryInitButton();
            return _button;
        }
    }
    public ZGDfiLabel label
    {
        get
        {
            TryInitLabel();
            return _label;
        }
    }

    private void TryInitButton()
    {
        if (_button == null)
            _button = GetComponentInChildren<ZGDfiMenuScreenOptionsBtn>();
    }

    private void TryInitLabel()
    {
        // The label is searched under the button, not the whole row, so it must sit inside the
        // button.
        if (_label == null)
            _label = button.GetComponentInChildren<ZGDfiLabel>();
    }
}

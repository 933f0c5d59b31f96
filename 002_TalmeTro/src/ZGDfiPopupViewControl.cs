/*
 * Unity component that only tags its GameObject with a ZGDfiPopupViewControlType value.
 */
using UnityEngine;

internal class ZGDfiPopupViewControl : MonoBehaviour {
    public ZGDfiPopupViewControlType controlType;
}

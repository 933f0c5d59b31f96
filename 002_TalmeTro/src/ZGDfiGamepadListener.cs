using System;
using UnityEngine;

/// <summary>
/// The gamepad events of the native side, passed on to the gamepad manager and the UI grid's back
/// buttons.
/// </summary>
internal class ZGDfiGamepadListener : MonoBehaviour
{
	public static event Action OnBackSimulate = delegate { };
	public static event Action<int> OnGamepadAdd = delegate { };
	public static event Action<int> OnGamepadRemove = delegate { };
}

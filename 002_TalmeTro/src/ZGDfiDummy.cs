using UnityEngine;

/// <summary>
/// Marks a cursor target that is no actor (a training dummy); the HUD cursor shows the dummy icon
/// for it.
/// </summary>
public class ZGDfiDummy : MonoBehaviour
{
}

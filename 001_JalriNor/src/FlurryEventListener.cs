/*
 * Empty MonoBehaviour with no fields or methods, so attaching it to a GameObject adds no
 * behaviour.
 */
using UnityEngine;

public class FlurryEventListener : MonoBehaviour
{

}

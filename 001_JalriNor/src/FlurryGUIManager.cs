/*
 * Empty subclass of Prime31.MonoBehaviourGUI; it adds nothing to the inherited behaviour.
 */
using UnityEngine;

public class FlurryGUIManager : Prime31.MonoBehaviourGUI
{
}

// Stand-in for Prime31's plug-in GUI base (not Prime31): an empty MonoBehaviour, as the code only derives from it.
namespace Prime31 {
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour { }
}

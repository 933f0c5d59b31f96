// Stand-in for NGUI (not NGUI): the static helpers the code calls.
using UnityEngine;

public static class NGUITools {
	/// <summary>No sound is played.</summary>
	public static void PlaySound(AudioClip clip, float volume, float pitch) { }

	/// <summary>A new child of parent (same layer) holding a new widget of type T.</summary>
	public static T AddWidget<T>(GameObject parent) where T : UIWidget {
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go.AddComponent<T>();
	}

	/// <summary>The object's BoxCollider (added if missing), a trigger sized to 1 x 1 (no widget bounds are
	/// known here; the callers set the size they want).</summary>
	public static BoxCollider AddWidgetCollider(GameObject go) {
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = Vector3.zero;
		box.size = new Vector3(1f, 1f, 0f);
		return box;
	}

	/// <summary>The first T on go or one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component {
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

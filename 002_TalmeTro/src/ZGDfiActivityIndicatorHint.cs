/*
 * On Awake, picks one of five localized hint strings at random and writes it into the label under
 * the "hint_object" child. `ShowHint` moves that child on or off screen rather than deactivating
 * it. `Find` returns the first instance Unity finds in the scene.
 */
using System;
using System.Linq;
using JalriNor.Unity3d;
using UnityEngine;

class ZGDfiActivityIndicatorHint : MonoBehaviour {

	private static string objectLabelName      = "label";
	private static string objectHintName       = "hint_object";
	private static string[] hintsLocilizedId = {
		"preload_scene_hint_1",
		"preload_scene_hint_2",
		"preload_scene_hint_3",
		"preload_scene_hint_4",
		"preload_scene_hint_5",
	};

	private GameObject _hintObject;

	void Awake () {
		_hintObject = gameObject.FindChildRecursively(objectHintName);
		GameObject label = _hintObject.FindChildRecursively(objectLabelName);
		ZGDfiLabel dfiLabel = label.GetComponent<ZGDfiLabel>();
		// Random.Range with int arguments excludes the upper bound, so value is 0 to 4, always a
		// valid index.
		int value = UnityEngine.Random.Range(0, hintsLocilizedId.Count());
		dfiLabel.SetLocalizedText(TalmeTro.ZLocUtility.String(hintsLocilizedId[value]));
	}

	public void ShowHint (bool show) {
		Vector3 pos = new Vector3(0, 0, _hintObject.transform.localPosition.z);
		if (!show) {
			// Hiding parks the hint far to the left; showing restores x and y to zero but keeps
			// the current z.
			pos = new Vector3(-10000, 0, 0);
		}
		_hintObject.transform.localPosition = pos;
	}

	public static ZGDfiActivityIndicatorHint Find () {
		// Expects at least one instance to exist; with none, indexing the empty array throws.
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiActivityIndicatorHint));
		return ((ZGDfiActivityIndicatorHint)objects[0]);
	}

}

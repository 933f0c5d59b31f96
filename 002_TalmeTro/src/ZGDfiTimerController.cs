/*
 * Adds a timer view below this object at offsetY, but only when the free-for-all module has a
 * timer end-game condition; otherwise nothing is created.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.UnityAux;

class ZGDfiTimerController : MonoBehaviour
{
    public GameObject viewPrefab;
    public float      offsetY = -30.0f;

    ZGDfiHudConductor _hudConductor;

	// Use this for initialization
	void Start ()
	{
	    ZGDfiGpModuleFfa moduleFfa = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleFfa>();
	    // A null result means the match has no timer condition, so no timer view is shown.
	    ZGDfiEgConditionTimer egCondTimer = moduleFfa.TryGetEgCondition<ZGDfiEgConditionTimer>();
		if (egCondTimer != null) {
            GameObject goTimerView = (GameObject)Instantiate(viewPrefab);
            goTimerView.transform.parent = transform;
            goTimerView.transform.LocalReset();
            goTimerView.transform.localPosition = new Vector2(0.0f, offsetY);
	    }
	}
}

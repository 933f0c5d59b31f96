/*
 * Spins the sprite found under "spt_round" at `velocity` degrees per second while shown. `Show`
 * toggles the whole object's active state, and only when the requested state differs from the
 * current one.
 */
using JalriNor.Unity3d;
using UnityEngine;

public class ZGDfiActivityIndicator : MonoBehaviour {

	private UISlicedSprite _sptRound;
	private bool           _isShown  = true;
	private int            _velocity = 100;

	// MARK: - Start

	void Start () {
		Transform sptFace  = this.transform.Find("spt_face");
		Transform sptRound = this.transform.Find("spt_round");

		_sptRound = sptRound.GetComponent<UISlicedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if (_isShown) {
			// Time.deltaTime makes the speed frame-rate independent: at the default 100 one full
			// turn takes 3.6 seconds.
			_sptRound.transform.Rotate(Vector3.back, _velocity * Time.deltaTime);
		}
	}

	// MARK: - Properties

	public int velocity {
		get {
			return _velocity;
		}
		
		set {
			_velocity = value;
		}
	}

	// MARK: - Public

	public void Show (bool shouldShow) {
		if (_isShown == shouldShow) {
			return;
		}

		_isShown = shouldShow;
		this.gameObject.SetActive(shouldShow);
	}

}

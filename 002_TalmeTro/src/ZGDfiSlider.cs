/*
 * Base wrapper around an NGUI UISlider: Start caches the slider before calling DoStart, Update
 * calls DoUpdate only while isActive, and OnSliderChange plays the audio source when the value
 * changes.
 */
using UnityEngine;

/*
		+ progress bar			
		+ scrollbar

 */
public class ZGDfiSlider : MonoBehaviour {
    public bool isMute;                                                                  // Отключить звук
	public AudioSource audioSource;                             // Источник звука

    private UISlider _slider;
    public bool isActive = true;

	protected UISlider slider {
		get { return _slider; }
	}

	private void Start () {
		_slider = GetComponent<UISlider>();
        DoStart();
	}

	private void Update () {
        if (isActive) {
            DoUpdate();
        }
	}

	#region UIEventListener template method
	public void OnSliderChange() {
        // The clip is not restarted while it still plays, so rapid changes give one sound.
        if (isActive && !isMute && audioSource != null && !audioSource.isPlaying) {
            audioSource.Play();
        }
	}
	#endregion

	#region Virtual
	protected virtual void DoStart() {	
	}

    protected virtual void DoOnDestroy() {
    }

	protected virtual void DoUpdate() {
	}
	#endregion
}

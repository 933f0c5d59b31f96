/*
 * One radio-style button for ZGDfiRadioGroup. Awake finds the click delegate on
 * goTriggerViewDelegate, Start picks the sprite and label color for the locked or normal state,
 * and setting isLocked redraws both and raises eventLockChange. Select and Deselect, called by the
 * group, show or hide the target sprite and recolor the label one frame later through a coroutine
 * before running the DoSelect and DoDeselect hooks. A click plays the normal or locked sound and,
 * only when unlocked, reports to the delegate and then runs DoOnClick.
 */
using System.Collections;
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Skeleton;

/*
 * Класс используется для работы с радиокнопками.
 * Используется совместно с RadioGroup.
 *
 */
public class ZGDfiTriggerView : ZGDfiUiControl {
    /// <summary>
    /// The radio group compares triggers by this value, so two triggers sharing it count as the
    /// same choice.
    /// </summary>
    public int index = -1;                                          // Индекс контрола. Должен быть уникальным.
    public GameObject goTriggerViewDelegate;

    public UISprite target;                                         // Спрайт контрола
    public string sptNormal;                                        // спрайт состояния нормальный
    public string sptPressed;                                       // спрайт состояния нажатие

    public string sptLocked;                                        // спрайт состояния заблокирован

    public ZGDfiLabel label;                                        // Label контрола кнопки
	public Color colorLblNormal = Color.white;						// Color label normal state
	public Color colorLblPressed = Color.black;						// Color label pressed state
    public Color colorLblLocked = Color.white;						// Color label locked state

	public AudioClip audioClipNormal;								// Звук по умолчанию
	public AudioClip audioClipLocked;								// Звук, когда заблокирован контрол
    public float volume = 1f;										// Громкость звучания
    public float pitch = 1f;										// Высота звучания аудиоклипа

	public bool isMute;											    // Отключить звук

    #region private
    /// <summary>
    /// Serialized, so the locked state can be set in the inspector and read in Start.
    /// </summary>
    [SerializeField]
    private bool _isLocked;
    private ZGDfiITriggerViewDelegate _triggerViewDelegate;
    private bool _isSelected;
    #endregion
    
    public System.Action<bool> eventLockChange = (param) => { };

    #region MonoEvents
    public void Awake() {
        _triggerViewDelegate = goTriggerViewDelegate.TryGetScriptOfType<ZGDfiITriggerViewDelegate>();

        DoAwake();
    }
    public void Start() {
        if (target == null) {
            // Falls back to the first UISprite on this object or its children when none is
            // assigned.
            target = GetComponentInChildren<UISprite>();
        }

        target.spriteName = isLocked ? sptLocked : sptNormal;

		if (label != null) {
			Color colorState = isLocked ? colorLblLocked : colorLblNormal;
			label.UpdateColor(colorState);
		}

        DoStart();
    }

    public void OnDestroy() {
        // Pending color coroutines end with the object, so they never touch a destroyed label.
        StopAllCoroutines();
    }
    #endregion

    public override bool isLocked {
        get { return _isLocked; }
        set {
            // Only a real change redraws and raises the event.
            if (_isLocked != value) {
                _isLocked = value;

                target.spriteName = isLocked ? sptLocked : sptNormal;

				if (label != null) {
					Color colorState = _isLocked ? colorLblLocked : colorLblNormal;
					label.UpdateColor(colorState);
				}

                eventLockChange(_isLocked);
            }
        }
    }

	#region Radio group methods
	public void Deselect() {
		ChangeBtnState(false);
		DoDeselect();

        _isSelected = false;
	}

	public void Select() {
		ChangeBtnState(true);
        DoSelect();

        _isSelected = true;
	}

	#region Virtual
	protected virtual void DoAwake() {
	}

    protected virtual void DoStart() {
    }

    protected virtual void DoDeselect() {
    }

    protected virtual void DoSelect() {
    }

    protected virtual void DoOnClick() {
    }
	#endregion

	#endregion

	#region class methods
    private void ChangeBtnState(bool isSelected) {
        // Unity's overloaded comparison gives false once the object has been destroyed, so no
        // coroutine is started on a dead component.
        if (this != null) {
			var isPressed = !isSelected;

			if (target != null) {
            	// The target sprite is hidden while selected and shown while not.
            	target.gameObject.SetActive(isPressed);
			}

			StartCoroutine(CoUpdateColor(isSelected));
        }
    }

	private IEnumerator CoUpdateColor(bool isSelected) {
		// Waits one frame before recoloring the label.
		yield return null;

		if (label != null) {
			// The label is reset to white first, then given the pressed color when selected or the
			// normal color otherwise.
			label.UpdateColor(Color.white);
			label.UpdateColor(isSelected ? colorLblPressed : colorLblNormal);
		}
	}

	void OnPress(bool isDown) {
        ChangePressedControlsCount(isDown);
    }

	public void OnClick() {
		if (isMultiTouch) {
		    return;
		}

        if (!isMute && !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute) {
            // A locked trigger still makes a sound, using the locked clip.
            var audioClip = !isLocked ? audioClipNormal : audioClipLocked;
            NGUITools.PlaySound(audioClip, volume, pitch);
        }

		// Locked triggers never reach the group, so they cannot be selected by clicking.
		if (!isLocked) {
			_triggerViewDelegate.HandleClickOnTriggerView(this);
			DoOnClick();
		}
	}
    #endregion
}

public class ZGDfiTriggerViewT<TEnum> : ZGDfiTriggerView {
	/// <summary>
	/// A typed tag for subclasses; nothing in ZGDfiTriggerView reads it.
	/// </summary>
	public TEnum triggerType;                                                      // Тип триггера
}

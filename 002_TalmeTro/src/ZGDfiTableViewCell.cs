/*
 * Base for table cells: it keeps an index and a selectable flag, raises events when they change,
 * and turns clicks into HandleClickOnCell calls on the owning table. Unity's Awake, Start and
 * OnDestroy are routed to virtual Do hooks, and Select and Deselect run the DoSelect and
 * DoDeselect hooks before updating the private flag.
 */
using UnityEngine;
using JalriNor.Skeleton;

/*
 * Класс для ячейки таблицы.
 */
[RequireComponent(typeof(Collider))]
internal abstract class ZGDfiTableViewCell : ZGDfiUiControl {
    public AudioClip audioClip;                                                         // Звук при нажатии
	public float volume = 1f;                                                         // Громкость звучания
	public float pitch = 1f;                                                               // Высота звучания аудиоклипа

	public bool isMute;                                                                  // Отключить звук

	#region private
	private bool _isSelected;
    #endregion

    [SerializeField]
	private int _index;                                                                // Ячейке передается id
	[SerializeField]
	private bool _isSelectable = true;                                                 // Ячейка может быть выбрана.

    public ZGDfiITableViewCellDelegate cellDelegate;                                   // Делегат для взаимодействия с таблицей

    /// <summary>
    /// Both start as empty lambdas, so invoking them needs no null check.
    /// </summary>
    public System.Action<bool> eventLockChange = (param) => {};
    public System.Action<int> eventIndexChange = (param) => {};

    #region MonoEvent
    public void Awake() {
        DoAwake();
    }

    public void Start() {
        DoStart();
    }
    
    public void OnDestroy() {
        DoOnDestroy();
    }
    #endregion

    #region Outer access: properties
    public int index {
		get { return _index; }
		set {
		    _index = value;
            // Fires on every assignment, even when the value is unchanged.
            eventIndexChange(_index);
		}
	}

    public bool isSelectable {
		get { return _isSelectable; }
		set {
            if (_isSelectable != value) {
                _isSelectable = value;
                // Fires only on a real change and passes isLocked, the inverse: making a cell
                // unselectable sends true.
                eventLockChange(isLocked);
            }
		}
	}

    public bool isLocked {
        get { return !_isSelectable; }
    }
    #endregion

    #region Outer access: methods
    public void Deselect() {
        DoDeselect();
        _isSelected = false;
    }

    public void Select() {
        DoSelect();
        _isSelected = true;
    }
    #endregion

    #region Virtual
    protected virtual void DoAwake() {
    }

    protected virtual void DoStart() {
    }

    protected virtual void DoOnDestroy() {
    }

    protected virtual void DoDeselect() {
    }

    protected virtual void DoSelect() {
    }
    #endregion

    protected virtual void DoOnClick() {
        cellDelegate.HandleClickOnCell(this);
    }

    #region CodeIt events handlers
	void OnPress(bool isDown) {
        ChangePressedControlsCount(isDown);
    }
    #endregion

    #region UI event handlers
    public virtual void OnClick() {
		// Clicks are dropped while the base control reports multi-touch.
		if (isMultiTouch) {
		    return;
		}

        // The sound plays unless muted on this cell or globally by the sound manager.
        if (!isMute && !ZScriptEgoist<ZGDfiSoundManager>.sharedInstance.soundMute) {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }

        // Unselectable cells still make their sound but never reach the table.
        if (isSelectable) {
            DoOnClick();
        }
    }
#endregion
}

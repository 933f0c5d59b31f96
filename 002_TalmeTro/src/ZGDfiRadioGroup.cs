/*
 * Keeps at most one ZGDfiTriggerView of a group selected, like radio buttons. Each trigger reports
 * clicks through HandleClickOnTriggerView; the group ignores locked triggers and clicks on the
 * current one, asks the delegate found on goDelegate whether the new one may be selected, and on
 * consent deselects the old trigger, selects the new one and notifies the delegate.
 * SelectTriggerViewAtIndex and DeselectAll change the selection from code and also end with the
 * change notification.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

/*
 * Класс radioGroup работает с любыми контролами triggers
 *
 *
 * Контролы могут быть как на сцене, так и создаваться в скриптах.
 *
 */
internal class ZGDfiRadioGroup : MonoBehaviour, ZGDfiITriggerViewDelegate {
    /// <summary>
    /// Triggers are told apart by their index field; SelectTriggerViewAtIndex also uses its
    /// argument as a position in this array.
    /// </summary>
    public ZGDfiTriggerView[] triggers;                                        // Контролы группы
    public GameObject goDelegate;                                              // Делегат
    
    private ZGDfiIRadioGroupDelegate _radioGroupDelegate;                      // Делегат
    
    /// <summary>
    /// Serialized, so a selection set in the inspector is the starting state.
    /// </summary>
    [SerializeField]
    private ZGDfiTriggerView _selectedTriggerView;                             // Выбранный контрол
    
    #region MonoEvents
    public void Awake() {
        _radioGroupDelegate = goDelegate.TryGetScriptOfType<ZGDfiIRadioGroupDelegate>();
    }

    public void Start() {
        CheckTriggerIndeces();
    }
    #endregion

    #region private
    private void CheckTriggerIndeces() {
        var indeces = new List<int>();

        foreach (var trigger in triggers) {
            if (!indeces.Contains(trigger.index)) {
                indeces.Add(trigger.index);
    			continue;
            }
        }
    }
    #endregion

    #region ZGDfiRadioGroup
    public ZGDfiTriggerView selectedTriggerView {
        get { return _selectedTriggerView; }
        set { _selectedTriggerView = value; }
    }

    // Выбор выключателя явно, например, из команды
    public void SelectTriggerViewAtIndex(int index) {
        if (selectedTriggerView == null 
            || selectedTriggerView.index != index ){
            // The argument picks an array position while the guard above compares it with the
            // selected trigger's index field; the two agree only where each trigger's index equals
            // its position.
            var triggerView = triggers[index];
            var targetCanBeSelected = false;
            // The delegate is asked, but this path goes on to select the trigger whatever the
            // answer.
            _radioGroupDelegate.OnTrySelectTriggerView(this, triggerView.index, out targetCanBeSelected);

            DoChangeSelection(triggerView);
        }
    }

    // Выбор любого нового выключателя
    private void DoChangeSelection(ZGDfiTriggerView triggerView) {
        if (selectedTriggerView != null) {
            // The old trigger is deselected before the new one is selected, so two triggers never
            // show as selected together.
            selectedTriggerView.Deselect();
        }

        selectedTriggerView = triggerView;
        selectedTriggerView.Select();

        _radioGroupDelegate.OnDidRadioGroupChangeSelection(this);
    }

    // Отменить выбор всех
    public void DeselectAll() {
        // When nothing is selected, there is nothing to deselect.
        if (selectedTriggerView != null) {
            selectedTriggerView.Deselect();
        }

        // Cleared even when already null, and the delegate is notified in both cases.
        selectedTriggerView = null;

        _radioGroupDelegate.OnDidRadioGroupChangeSelection(this);
    }
    #endregion

    #region private
    private void TrySelectTriggerView(ZGDfiTriggerView triggerView) {
        if (!triggerView.isLocked) {
            // Example: selected index 2 and clicked index 2 gives false and nothing happens;
            // clicked index 3 gives true.
            var needChangeSelection = (selectedTriggerView == null) // Когда ничего не выбрано
                                      || (selectedTriggerView != null 
                                          && selectedTriggerView.index != triggerView.index); 

            if (needChangeSelection) {
                var targetCanBeSelected = false;
                _radioGroupDelegate.OnTrySelectTriggerView(this, triggerView.index, out targetCanBeSelected);

                if (targetCanBeSelected) {
                    DoChangeSelection(triggerView);
                }
            }
        }
    }
    #endregion

    #region implicit ZGDfiITriggerViewDelegate implementation
    // Когда по контролу кликнули
    public void HandleClickOnTriggerView(ZGDfiTriggerView triggerView) {
        TrySelectTriggerView(triggerView);
    }
    #endregion
}

/// <summary>
/// OnTrySelectTriggerView can veto a selection by setting shouldBeSelected to false.
/// </summary>
internal interface SyviLiaIRadioGroupDelegate
{
 void OnTrySelectTriggerView(SyviLiaRadioGroup radioGroup, int index,
  out bool shouldBeSelected);

 void OnDidRadioGroupChangeSelection(SyviLiaRadioGroup radioGroup);
}

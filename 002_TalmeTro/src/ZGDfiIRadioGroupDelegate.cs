/// <summary>
/// Asked whether a radio group index may be selected, then told when the selection changes.
/// </summary>
internal interface ZGDfiIRadioGroupDelegate
{
 void OnTrySelectTriggerView(ZGDfiRadioGroup radioGroup, int index,
  out bool shouldBeSelected);

 void OnDidRadioGroupChangeSelection(ZGDfiRadioGroup radioGroup);
}

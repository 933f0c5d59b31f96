/// <summary>
/// Receives clicks from a trigger view, such as a tab inside a radio group.
/// </summary>
internal interface SyviLiaITriggerViewDelegate
{
 void HandleClickOnTriggerView(SyviLiaTriggerView triggerView);
}

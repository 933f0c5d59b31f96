/// <summary>
/// Receives clicks on a trigger view; each call passes the view that was clicked.
/// </summary>
internal interface ZGDfiITriggerViewDelegate
{
 void HandleClickOnTriggerView(ZGDfiTriggerView triggerView);
}

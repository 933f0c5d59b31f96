/*
 * The trigger label shows the localized string id of its leader type.
 */
using TalmeTro;

internal class ZGDfiMenuPanelLeaderTypeSelectTriggerView : ZGDfiTriggerViewT<ZGDfiMenuLeaderType>
{
	protected override void DoStart()
	{
		label.SetLocalizedText(ZLocUtility.String(triggerType.ToStringId()));
	}
}

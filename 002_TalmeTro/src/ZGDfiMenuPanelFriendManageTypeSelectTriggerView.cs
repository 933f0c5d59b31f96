/*
 * The trigger label shows its type's localized string id once the trigger starts.
 */
using TalmeTro;

internal class ZGDfiMenuPanelFriendManageTypeSelectTriggerView : ZGDfiTriggerViewT<ZGDfiMenuFriendManageType>
{
	protected override void DoStart()
	{
		label.SetLocalizedText(ZLocUtility.String(triggerType.ToStringId()));
	}
}

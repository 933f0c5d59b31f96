/*
 * Labels an upgrade-type trigger with the localized string for its type's id.
 */
using TalmeTro;

class ZGDfiMenuPanelUpgradeTypeSelectTriggerView : ZGDfiTriggerViewT<ZGDfiMenuUpgradeType>
{
	protected override void DoStart()
	{
		label.SetLocalizedText(ZLocUtility.String(triggerType.ToStringId()));
	}
}

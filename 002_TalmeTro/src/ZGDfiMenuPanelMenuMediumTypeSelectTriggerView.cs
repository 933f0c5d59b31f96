/*
 * On start, sets its label to the localized text for its own medium type.
 */
using TalmeTro;
class ZGDfiMenuPanelMenuMediumTypeSelectTriggerView
	: ZGDfiTriggerViewT<ZGDfiMenuMediumType>
{
	protected override void DoStart()
	{
		label.SetLocalizedText(TalmeTro.ZLocUtility.String(ZGDfiMenuMediumTypeAux.ToStringId(triggerType)));
	}
}

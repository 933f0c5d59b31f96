/// <summary>
/// Trigger view that labels itself, on start, with its opponent type's localized name.
/// </summary>
internal class ZGDfiMenuPanelOpponentSelectTriggerView : ZGDfiTriggerViewT<ZGDfiMenuOpponentType> {
	protected override void DoStart() {
		label.SetLocalizedText(TalmeTro.ZLocUtility.String(ZGDfiMenuOpponentTypeAux.ToStringId(triggerType)));
	}
}

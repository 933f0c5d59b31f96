using System;
using JalriNor.Skeleton;

internal class ZGDfiMenuPanelBankManageTypeSelectTriggerView : ZGDfiTriggerViewT<ZGDfiMenuBankManageType> {
    /// <summary>
    /// Called at start, using the trigger type's string id as the localization key.
    /// </summary>
    protected override void DoStart() {
        this.label.SetLocalizedText(TalmeTro.ZLocUtility.String(this.triggerType.ToStringId()));
    }
}

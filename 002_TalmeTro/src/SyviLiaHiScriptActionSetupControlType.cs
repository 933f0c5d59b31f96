/*
 * Switches between button and non-button controls in the app variables, then ends.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionSetupControlType : ZGDfiActionSimple
{
  [SerializeField]
  private bool _shouldUseButtons;

  protected override void DoBegin()
  {
    var appVars = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance;
    // Nothing changes when the stored setting already matches; only a switch to buttons adds the
    // controlButtons localization variant.
    if (appVars.isButtonsControls != _shouldUseButtons)
    {
      var locManager = ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance;
      appVars.isButtonsControls = _shouldUseButtons;
      if (_shouldUseButtons)
        locManager.core.AddVariant(ZLocVariantKey.controlButtons);
    }

    End();
  }
}

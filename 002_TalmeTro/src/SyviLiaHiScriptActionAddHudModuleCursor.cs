/*
 * Instantiates the cursor controller prefab from the HUD conductor's context and adds its object
 * as a HUD module.
 */
using Object = UnityEngine.Object;

internal class SyviLiaHiScriptActionAddHudModuleCursor : ZGDfiAction
{
  protected override void DoBegin()
  {
    var hudController = ZGDfiHudConductor.Find();
    var hudModule = Object.Instantiate(hudController.context.prefabCursorController) as ZGDfiHudCursorController;

    hudController.AddModule(hudModule.gameObject);
    End();
  }
}

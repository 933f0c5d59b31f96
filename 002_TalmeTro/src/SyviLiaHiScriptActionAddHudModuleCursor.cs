using Object = UnityEngine.Object;

/// <summary>
/// Adds a cursor controller from the HUD context prefab as a HUD module.
/// </summary>
internal class SyviLiaHiScriptActionAddHudModuleCursor : SyviLiaAction
{
  protected override void DoBegin()
  {
    var hudController = SyviLiaHudConductor.Find();
    var hudModule = Object.Instantiate(hudController.context.prefabCursorController) as SyviLiaHudCursorController;

    hudController.AddModule(hudModule.gameObject);
    End();
  }
}

/*
 * Runs the named script through the script manager and ends when that script raises its end event.
 * If this action is ended first, DoEnd detaches the handler and tries to end the script.
 */
using JalriNor.Skeleton;

/// <summary>
///   Запускает прдеопределенный скрипт
/// </summary>
internal class SyviLiaHiScriptActionRunScript : ZGDfiActionSimple
{
  public string scriptName = string.Empty;
  private ZGDfiHiScript _script;

  protected override void DoBegin()
  {
    _script = ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance.RunScript(scriptName);
    _script.eventScriptEnd += OnScriptEnd;
  }

  protected override void DoEnd()
  {
    _script.eventScriptEnd -= OnScriptEnd;
    _script.TryEnd();
    _script = null;
  }

  private void OnScriptEnd(ZGDfiHiScript script)
  {
    End();
  }
}

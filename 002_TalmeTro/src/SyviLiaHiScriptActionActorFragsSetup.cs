/*
 * Shows or hides the frags view for a slot and can reset that player's frags to zero.
 */
using JalriNor.Skeleton;

/// <summary>
///   Пример взаимодействия с action'ом для вывода именно фрагов
/// </summary>
internal class SyviLiaHiScriptActionActorFragsSetup : ZGDfiActionSimple
{
  public int actorSlotIndex;
  public bool shoudlDiplayFrags = true;
  public bool shouldResetFrags = true;

  protected override void DoBegin()
  {
    ZGDfiHudPlayerController.sharedInstance.SetViewVisible(actorSlotIndex, shoudlDiplayFrags);
    if (shouldResetFrags)
    {
      var player = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>().GetPlayer(actorSlotIndex);
      // Changing by the negative of the current count zeroes it; for example, 7 frags changes by
      // -7 to 0.
      player.ChangeFragsBy(-player.frags);
    }

    End();
  }
}

/*
 * Destroys the actor object of the player in the slot and disconnects that player from the staff
 * module, ending immediately.
 */
using Object = UnityEngine.Object;

internal class SyviLiaHiScriptActionActorDestroy : ZGDfiActionSimple
{
  public int slotIndex;

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.Find();
    var staffModule = gpController.GetModule<ZGDfiGpModuleStaff>();

    var player = staffModule.GetPlayer(slotIndex);

    Object.Destroy(player.actor.gameObject);
    staffModule.DisconnectPlayer(player);

    End();
  }
}

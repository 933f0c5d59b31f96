/*
 * Ends a local game. TryHandleEndGame always accepts and starts a coroutine that waits one frame,
 * asks the controller's context producer for an end-game context and ends the game with it. Pause
 * calls are forwarded to the pause module, which is looked up on every access.
 */
using System.Collections;

using UnityEngine;

using JalriNor.Skeleton;



internal class ZGDfiGpModuleLocal : ZGDfiGpModule, ZGDfiIEgHandler
{
	public ZGDfiGpModulePause  gpModulePause
	{
        get { return gpController.GetModule<ZGDfiGpModulePause>(); }
	}

    public void Pause()
    {
        gpModulePause.Pause();
    }

    public void Unpause()
    {
        gpModulePause.Unpause();
    }

    private IEnumerator        CoEndGame()
    {
		// Подожидаем,
        // пока обормоты не закончат переключать камеру,
        // если они вздумали это

        yield return null;

        ZGDfiEgContext egContext = gpController.GetEgContextProducer().ComputeEgContext();
        gpController.EndGame( egContext );
    }
    
	public bool                TryHandleEndGame( ZGDfiEgCondition egCondition )
	{
		StartCoroutine( CoEndGame() );
		
		return true;
	}

}

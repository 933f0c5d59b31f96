/*
 * Keeps the gameplay camera on its target through a respawn. When the followed actor leaves the
 * world, the camera switches to a scripted move to the respawn point lasting the actor's respawn
 * duration. When that same actor reaches the respawn, following resumes. Awake takes the camera
 * from the scene object and subscribes both handlers to the shared dispatcher. OnDestroy
 * unsubscribes only when the dispatcher instance still exists. The remembered actor links the two
 * handlers.
 */
using UnityEngine;

using JalriNor.Skeleton;



internal class ZGDfiGpModuleCamera : ZGDfiGpModule
{
	[SerializeField]private ZGDfiGpCamera _gpCamera;
	
	private ZGDfiActor _outworldedTarget;



	private void Awake()
	{
		GameObject _cameraFake = GameObject.Find( "camera_fake" );

		_gpCamera = _cameraFake.GetComponent<ZGDfiGpCamera>();


        ZGDfiEventDispatcher.sharedInstance.
        eventActorMoveOutworld += OnActorMoveOutworld;

        ZGDfiEventDispatcher.sharedInstance.
        eventActorMoveToRespawn += OnActorMoveToRespawn;
	}

    private void OnDestroy()
    {
        if( ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance )
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
            eventActorMoveOutworld -= OnActorMoveOutworld;

            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
            eventActorMoveToRespawn -= OnActorMoveToRespawn;
        }
    }

	public ZGDfiGpCamera gpCamera { get { return _gpCamera; } }

    private void OnActorMoveOutworld( ZGDfiActor actor, ZGDfiRespawnPoint respawnPoint )
    {
        if( _gpCamera.state == ZGDfiGpCamera.State.FollowTarget )
            if( actor.transform == _gpCamera.target )
            {
                _outworldedTarget = actor;

                var followPoint = new ZGDfiCameraScriptMoveTo( 
                    respawnPoint.transform.position, actor.respawnDuration );

                _gpCamera.SwitchToScript( followPoint );
            }
    }

    private void OnActorMoveToRespawn( ZGDfiActor actor, ZGDfiRespawnPoint respawnPoint )
    {
        if( actor == _outworldedTarget )
        {
            _gpCamera.SwitchToFollowTarget( _outworldedTarget.transform );
            // Cleared so that a later respawn of this actor, without a preceding outworld move
            // while followed, does not switch the camera.
            _outworldedTarget = null;
        }
    }
}

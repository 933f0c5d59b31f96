/*
 * Replays a respawn point's effect on other clients. Each local eventPlayEffect sends an event
 * through a reliable sender, and each accepted remote event plays the effect locally. The context
 * is "respawn_" plus the game object's name with event code 90, so points whose objects share a
 * name share a channel.
 */
using System.Collections;
using ZGDfi.GameplayPackage.RespawnPointPackage;
using JalriNor.Misc.Data;
using JalriNor.Photon;

internal class ZGDfiDmRespawnPointNetwork : ZGDfiDriverModule
{
    private bool _isPlayRemotely;
    private ZGDfiRespawnPoint _respawnPoint;
    private ZGDfiNetworkSender _senderPlayEffect;
    private ZGDfiNetworkReceiver _receiverPlayEffect;
    

    public ZGDfiDmRespawnPointNetwork( ZGDfiDriver driver )
        : base( driver )
    { }


    protected override void DoBegin()
    {
        _respawnPoint = driver.GetComponent<ZGDfiRespawnPoint>();
        _respawnPoint.eventPlayEffect += OnPlayEffectLocal;

        _senderPlayEffect = new ZGDfiNetworkSenderSimple( "respawn_" + driver.gameObject.name , 90 , true );
        _receiverPlayEffect = new ZGDfiNetworkReceiver( "respawn_" + driver.gameObject.name , 90 , OnPlayEffectRemote );
    }


    protected override void DoEnd()
    {
        _respawnPoint.eventPlayEffect -= OnPlayEffectLocal;
        _respawnPoint = null;
        
        _senderPlayEffect.Dispose();
        _senderPlayEffect = null;

        _receiverPlayEffect.Dispose();
        _receiverPlayEffect = null;
    }


    private void OnPlayEffectLocal()
    {
        if (!_isPlayRemotely)
        {
            // The table has no payload of its own, and SendEvent adds the context and package id.
            var data = new Hashtable();
            _senderPlayEffect.SendEvent( data );
        }
    }


    private void OnPlayEffectRemote( int clientNr , byte eventCode , Hashtable data )
    {
        // If PlayRespawnEffect raises eventPlayEffect, this flag makes OnPlayEffectLocal skip
        // sending, so a remote effect is not sent back.
        _isPlayRemotely = true;

        _respawnPoint.PlayRespawnEffect();

        _isPlayRemotely = false;
    }
}

/*
 * Keeps a platform in step with remote move events. While the module is active, a receiver on the
 * "platform" context with event code 30 passes each accepted event to OnClientEvent. OnClientEvent
 * stops any current move, places the platform at the sent start position and starts a new move in
 * the sent direction.
 */
using System.Collections;
using ZGDfi.GameplayPackage.PlatformPackage;
using ZGDfi.GameplayPackage.RespawnPointPackage;
using JalriNor;
using JalriNor.Misc.Data;
using JalriNor.Photon;
using JalriNor.Skeleton;
using JalriNor.Skeleton.Mvc;

internal class ZGDfiDmPlatformSlave : ZGDfiDriverModule
{
    private ZGDfiPlatform _platform;
    private ZGDfiNetworkReceiver _receiver;


    public ZGDfiDmPlatformSlave( ZGDfiDriver driver, ZGDfiPlatform platform )
        : base( driver )
    {
        _platform = platform;
    }


    protected override void DoBegin()
    {
        _receiver = new ZGDfiNetworkReceiver( "platform", 30, OnClientEvent );
    }


    protected override void DoEnd()
    {
        _receiver.Dispose();
        _receiver = null;
    }


    private void OnClientEvent( int clientNr, byte eventCode, Hashtable data )
    {
        _platform.TryEndMove();
        
        var beginPos = ZGDfiGpNetworkUtility.DeserializePositionInWorld( data );
        var beginDir = ZGDfiGpNetworkUtility.DeserializeDirWay( data );
        
        // The position is set before BeginMove so the new move starts from the sender's start
        // point, not from wherever the local platform currently is.
        _platform.transform.position = beginPos;
        _platform.BeginMove( beginDir );
    }
}

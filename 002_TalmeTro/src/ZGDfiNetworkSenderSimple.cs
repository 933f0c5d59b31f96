/*
 * Sends each stamped event once through a Photon raise job with the chosen reliability. Right
 * after starting the job, it calls Service on the shared Photon peer.
 */
using System.Collections;
using JalriNor.Photon;

internal class ZGDfiNetworkSenderSimple : ZGDfiNetworkSender
{
    private bool _isReliable;


    public ZGDfiNetworkSenderSimple( string context , byte eventCode , bool isReliable ) : base( context , eventCode )
    {
        _isReliable = isReliable;
    }


    protected override void DoSendEvent( Hashtable data )
    {
        ZIPhotonJob job = new ZPhotonJobEventRaise( eventCode, data, _isReliable );
        job.Begin();

        JalriNorPhotonManager.sharedInstance.photonPeer.Service();
    }
}

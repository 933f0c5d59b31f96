/*
 * Sends each event unreliably three times, with a tick wait between copies, as one breakable job
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Photon;

internal class ZGDfiNetworkSenderSmart : ZGDfiNetworkSender
{
    public ZGDfiNetworkSenderSmart( string context, byte eventCode ) : base( context, eventCode )
    {}


    protected override void DoSendEvent( Hashtable data )
    {
        // All three copies share the same table and package id, so a receiver accepts only the
        // first to arrive and drops the rest as duplicates.
        var listJobs = new List<ZIJob>
        {
            new ZPhotonJobEventRaise( eventCode , data , false ) ,
            new ZJobWaitTick() ,
            new ZPhotonJobEventRaise( eventCode , data , false ) ,
            new ZJobWaitTick() ,
            new ZPhotonJobEventRaise( eventCode , data , false )
        };

        ZIJob job = new ZJobSequenceBreakable( listJobs );
        job.Begin();
    }
}

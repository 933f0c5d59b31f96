/*
 * Stamps each outgoing table with the context and the next package id, then hands it to the
 * subclass to send.
 */
using System;
using System.Collections;
using JalriNor.Photon;

internal abstract class ZGDfiNetworkSender : ZGDfiNetworkAdapter
{
    private short _lastPackageId;


    public ZGDfiNetworkSender( string context , byte eventCode ) : base( context , eventCode )
    {}

    
    protected short lastPackageId
    {
        get { return _lastPackageId; }
    }


    public void SendEvent( Hashtable data )
    {
        data[(byte)ZGDfiGpGlobal.NetworkKeys.Context] = context;
        data[(byte)ZGDfiGpGlobal.NetworkKeys.PackageId] = lastPackageId;

        // Ids count up from 0. After 32767 the increment wraps to -32768 in the default unchecked
        // context, and Math.Max resets it to 0, matching the receiver's wraparound check.
        _lastPackageId++;
        _lastPackageId = Math.Max( _lastPackageId , (short)0 );

        DoSendEvent( data );
    }


    protected abstract void DoSendEvent( Hashtable data );
}

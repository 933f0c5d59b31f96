/*
 * Filters incoming client events for one context and event code. Only packages newer than the last
 * one seen from the same client reach the handler. The receiver registers with the network module
 * at construction and unregisters on dispose, and it tracks the last package id per client number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class ZGDfiNetworkReceiver : ZGDfiNetworkAdapter
{
    private const byte _maxLostCount = 20;

    private Dictionary<int, short> _dictPackageId = new Dictionary<int, short>();
    /// <summary>
    /// Starting with an empty lambda keeps the delegate non-null, so invoking it needs no null
    /// check even if a null handler is passed.
    /// </summary>
    private Action<int, byte, Hashtable> _eventHandler = ( a , b , c ) => {};



    public ZGDfiNetworkReceiver( string context, byte eventCode , Action<int , byte , Hashtable> handler ) : base( context, eventCode )
    {
        _eventHandler += handler;
        moduleNetwork.AddClientEventHandler( this.context , OnClientEvent );
    }


    protected override void DoDispose()
    {
        _eventHandler = null;
        moduleNetwork.RemoveClientEventHandler( context , OnClientEvent );
    }


    protected virtual void DoOnClientEvent( int clientNr , byte eventCode , Hashtable data )
    {}


    private void OnClientEvent( int clientNr , byte eventCode , Hashtable data )
    {
        if (eventCode == this.eventCode)
        {
            // The cast expects every event to carry a short package id, as SendEvent writes it. A
            // missing or differently typed value throws here.
            var packageId = (short)data[(byte)ZGDfiGpGlobal.NetworkKeys.PackageId];
            var isValid = false;

            if (_dictPackageId.ContainsKey( clientNr ))
            {
                var lastPackageId = _dictPackageId[clientNr];
                if (packageId > lastPackageId)
                {
                    isValid = true;
                    _dictPackageId[clientNr] = packageId;
                }
                else if (packageId < lastPackageId)
                {
                    // Handles wraparound, since sender ids run 0 to 32767 and then restart at 0.
                    // For example, with last 32760 and new 3, the normalized id is 3+32768=32771
                    // and the distance is 11, which is under 20, so it is accepted. With new 30
                    // the distance is 38, so it is rejected as stale.
                    var packageNormalized = packageId + short.MaxValue + 1;
                    var packageDistance = packageNormalized - lastPackageId;

                    if (packageDistance < _maxLostCount)
                    {
                        isValid = true;
                        _dictPackageId[clientNr] = packageId;
                    }
                }
                else
                {
                    // A repeated id is a duplicate and is dropped.
                    isValid = false;
                }
            }
            else
            {
                // The first package from a client is accepted whatever its id.
                isValid = true;
                _dictPackageId[clientNr] = packageId;
            }

            if (isValid)
            {
                _eventHandler( clientNr , eventCode , data );
            }
        }
    }
}

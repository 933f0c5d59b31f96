/*
 * Base for network senders and receivers. It holds a context string and an event code and looks up
 * the gameplay controller's network module when constructed. Dispose runs the DoDispose hook once
 * and suppresses the finalizer, and later calls do nothing. If Dispose was never called, the
 * finalizer calls it.
 */
using System;
using ZGDfi.GameplayPackage;

internal class ZGDfiNetworkAdapter : IDisposable
{
    private string _context;
    private byte _eventCode;
    private byte _lastPackageId;

    private ZGDfiGpModuleNetwork _moduleNetwork;

    private bool _isDisposed; 


    public ZGDfiNetworkAdapter(string context, byte eventCode)
    {
        _context = context;
        _eventCode = eventCode;

        _moduleNetwork = JalriNor.Skeleton.ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleNetwork>();
    }


    ~ZGDfiNetworkAdapter()
    {   
        Dispose();
    }


    protected ZGDfiGpModuleNetwork moduleNetwork
    {
        get { return _moduleNetwork; }
    }


    protected string context
    {
        get { return _context; }
    }


    protected byte eventCode
    {
        get { return _eventCode; }
    }


    protected virtual void DoDispose()
    {}


    // FRAMEWORK METHODS
    public void Dispose()
    {
        if (!_isDisposed)
        {
            DoDispose();
            GC.SuppressFinalize( this );
            _isDisposed = true;
        }
    }
}

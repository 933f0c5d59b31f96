/*
 * Mirrors a player's parameter changes across the network on a context built from the player's
 * slot index, with event code 50. Local change events are sent as a parameter and delta through a
 * reliable simple sender. Accepted remote events are applied to the local player with
 * ChangeParamBy.
 */
using System.Collections;
using ZGDfi.GameplayPackage.PlayerPackage;
using JalriNor.Misc.Data;
using JalriNor.Photon;

internal class ZGDfiDmPlayerNetwork : ZGDfiDriverModule
{
    /// <summary>
    /// True only while OnRemoteParamChange applies a received delta. While it is set, local change
    /// events are not forwarded, so the delta is not sent back out.
    /// </summary>
    private bool _isChangingRemotely;
    private ZGDfiNetworkSender _senderChangeParam;
    private ZGDfiNetworkReceiver _receiverChangeParam;
    private ZGDfiPlayer _player;


    public ZGDfiDmPlayerNetwork( ZGDfiDriver driver )
        : base( driver )
    { }


    protected override void DoBegin()
    {
        _player = driver.GetComponent<ZGDfiPlayer>();

        var context = "player_" + _player.slotIndex;
        _senderChangeParam = new ZGDfiNetworkSenderSimple( context, 50, true );
        _receiverChangeParam = new ZGDfiNetworkReceiver( context, 50, OnRemoteParamChange );

        _player.eventParamChange += OnLocalParamChange;
    }


    protected override void DoEnd()
    {
        _player.eventParamChange -= OnLocalParamChange;
        _player = null;

        _senderChangeParam.Dispose();
        _senderChangeParam = null;

        _receiverChangeParam.Dispose();
        _receiverChangeParam = null;
    }

    
    private void OnLocalParamChange( ZGDfiPlayer.Param param, int newValue, int deltaValue )
    {
        if (!_isChangingRemotely)
        {
            var data = new Hashtable();
            // Only the delta is sent, not newValue, so each peer adds it to its own count.
            ZGDfiGpNetworkUtility.SerializePlayerParamChange( param , deltaValue , data );
            _senderChangeParam.SendEvent( data );
        }
    }


    private void OnRemoteParamChange( int clientNr, byte eventCode, Hashtable data )
    {
        _isChangingRemotely = true;

        // These initial values only satisfy definite assignment, and the out arguments overwrite
        // them.
        var param = ZGDfiPlayer.Param.Kills;
        var deltaValue = 0;
        ZGDfiGpNetworkUtility.DeserializePlayerParamChange( data , out param , out deltaValue );
        _player.ChangeParamBy( param , deltaValue );

        _isChangingRemotely = false;
    }
}

/*
 * Player-select cell that counts down while an invite waits for acceptance. SetData stores the
 * player, shows the friend name and starts the countdown from secTimeOut seconds. Update then
 * lowers the span by one second roughly once per second of wall-clock time and redraws lbl_time.
 * Counting stops once the span's Seconds component reaches zero.
 */
using System;
using UnityEngine;

using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerSelectCellInviteWaitingAccept : ZGDfiMenuPanelPlayerSelectCell
{
  private ZGDfiLabel _lblPlayer;
  private ZGDfiLabel _lblTime;

  private TimeSpan _timeSpan;
  private ZGDfiMenuDataPlayer _dataPlayer;
  private bool _isBegun;

  private DateTime _lastUpdateDt = DateTime.Now;

  public ZGDfiMenuDataPlayer dataPlayer
  {
    get
    {
      return _dataPlayer;
    }
  }

  public override MenuPlayerCellType menuPlayerCellType
  {
    get
    {
      return MenuPlayerCellType.InviteWaitingAccept;
    }
  }

  public void Update()
  {
    // Nothing ticks before SetData sets _isBegun.
    if (_isBegun && _timeSpan.Seconds > 0) {
      var now = DateTime.Now;
      // A tick fires on the first frame more than one second after the last tick. For example,
      // with secTimeOut 30 the label shows 30, then 29, and so on down to 0.
      if (_lastUpdateDt.AddSeconds(1) < now) {
        _lastUpdateDt = now;
        _timeSpan = _timeSpan.Subtract(new TimeSpan(0, 0, 1));
				UpdateWaitingAcceptTimer(_timeSpan);
      }
    }
  }

  protected override void DoAwake()
  {
    var transLblPlayer = transform.Find("lbl_player");
    _lblPlayer = transLblPlayer.GetComponent<ZGDfiLabel>();

    var transLblTime = transform.Find("lbl_time");
    _lblTime = transLblTime.GetComponent<ZGDfiLabel>();
  }

  public void SetData(ZGDfiMenuDataPlayer data, int secTimeOut)
  {
    _dataPlayer = data;
    _isBegun = true;
    _timeSpan = new TimeSpan(0, 0, secTimeOut);

    if (_dataPlayer != null) {
      _lblPlayer.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("common_format_string", _dataPlayer.friendName));
    }

		UpdateWaitingAcceptTimer(_timeSpan);
  }

  private void UpdateWaitingAcceptTimer(TimeSpan ts)
  {
    // Shows only the Seconds component of the span.
    var loc = TalmeTro.ZLocUtility.DevStringFormat("{0}", ts.Seconds);
    _lblTime.SetLocalizedText(loc);
  }
}

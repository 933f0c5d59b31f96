/*
 * Keeps per-slot party data: one ZParamSet per slot index from 0 to ZConst.maxSlotsCount - 1, each
 * starting with the Empty slot state. Local edits go through ChangeSlotParam and remote snapshots
 * through SlotFromHashtable, and both run CheckForChanges before confirming the set.
 * CheckForChanges raises the change and delete events, and when a slot drops to Empty from any
 * state but Invited it raises player-leave and shows an alert. Subclasses send local edits out
 * through DoChangeSlotParam and send the whole party with AllSlotsToHashtable. Activate and
 * Deactivate add and remove a Photon status handler, and a Disconnect while active shows an alert
 * and cancels the party.
 */
using JalriNor;
using JalriNor.Photon;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System.Linq;
using Hashtable = System.Collections.Hashtable;

internal abstract class ZGDfiMatchMasterModuleParty : ZGDfiMatchMasterModule
{
  private const int   _creatorSlotIndex = 0;

  /// <summary>
  /// Slot this client writes to. SetSelfSlotState and SetSelfCharacterType use it, and subclasses
  /// assign it through the protected setter.
  /// </summary>
  private int         _localSlotIndex;
  private int         _localClientNr;
  private string      _roomName;
  private bool        _isCreator;

  /// <summary>
  /// True only between Activate and Deactivate. DoEnd, DoCancel and the Disconnect handler all
  /// check it first.
  /// </summary>
  private bool        _isActivated;
  
  /// <summary>
  /// Keyed by slot index. It is built in DoAwake, so any slot access before DoAwake hits a null
  /// dictionary.
  /// </summary>
  private Dictionary<int, ZParamSet>
    _slotToParamSet;
  
  /// <summary>
  /// Keys used inside each slot's ZParamSet, so they also become the keys of the Hashtables
  /// exchanged through SlotToHashtable and SlotFromHashtable.
  /// </summary>
  public static class SlotParamKey
  {
    public static string playerName           = "player_name";
    public static string playerId             = "player_id";
    public static string slotState            = "slot_state";
    public static string sendTime             = "send_time";
    public static string characterType        = "character";
  }

  /// <summary>
  /// Stored as its name string under SlotParamKey.slotState and parsed back by GetSlotState.
  /// CheckForChanges does not treat a change from Invited to Empty as a player leaving.
  /// </summary>
  public enum SlotState
  {
    Empty,
    Invited,
    InMenu,
    WaitOthers,
    InMatchmake
  }

  /// <summary>
  /// Each event starts as a no-op lambda, so CheckForChanges can invoke it without a null check
  /// even when nobody has subscribed.
  /// </summary>
  private System.Action<int>                              _eventPlayerLeave         = (a) => {};
  private System.Action<int, string, object>              _eventSlotParamChanged    = (a,b,c) => {};
  private System.Action<int, string>                      _eventSlotParamDeleted    = (a,b) => {};

  protected ZGDfiMatchMasterModuleParty() {}
  
  public event System.Action<int, string, object> eventSlotParamChanged
  {
    add {_eventSlotParamChanged += value;}
    remove {_eventSlotParamChanged -= value;}
  }
  public event System.Action<int> eventPlayerLeave
  {
    add {_eventPlayerLeave += value;}
    remove {_eventPlayerLeave -= value;}
  }


  /// <summary>
  /// Seeds every slot with Empty, so GetSlotState returns a value for any index before remote data
  /// arrives.
  /// </summary>
  protected override void DoAwake()
  {
    _slotToParamSet = new Dictionary<int, ZParamSet>();
    for (int i = 0; i < TalmeTro.ZConst.maxSlotsCount; i++)
    {
      _slotToParamSet[i] = new ZParamSet();
      _slotToParamSet[i].SetParam(SlotParamKey.slotState, SlotState.Empty.ToString());
    }
  }

  protected override void DoEnd()
  {
    if (_isActivated)
      Deactivate();
  }

  /// <summary>
  /// Unlike DoEnd, a cancel while active also begins a job that leaves the Photon room.
  /// </summary>
  protected override void DoCancel()
  {
    if (_isActivated)
    {
      Deactivate();

      JalriNor.Photon.ZPhotonJobRoomLeave jobLeaveRoom = new JalriNor.Photon.ZPhotonJobRoomLeave();
      jobLeaveRoom.Begin();
    }
  }

  public int localSlotIndex
  {
    get                   {return _localSlotIndex;}
    protected set         {_localSlotIndex = value;}
  }
  public int localClientNr
  {
    get                   {return _localClientNr;}
    protected set         {_localClientNr = value;}
  }
  public bool isCreator
  {
    get                   {return _isCreator;}
    protected set         {_isCreator = value;}
  }
  public string roomName
  {
    get                   {return _roomName;}
    protected set         {_roomName = value;}
  }
  public bool isActivated
  {
    get {return _isActivated;}
  }

  /// <summary>
  /// The dictionary indexer throws KeyNotFoundException for a slot index outside the range that
  /// DoAwake filled.
  /// </summary>
  public TValue GetSlotParam<TValue>(int slotIndex, string key)
  {
    TValue result = _slotToParamSet[slotIndex].GetParam<TValue>(key);
    return result;
  }

  /// <summary>
  /// The order of steps matters. CheckForChanges reads the set's diff and fires events before
  /// ConfirmChanges settles it. The subclass hook then runs last, after listeners have already seen
  /// the new value.
  /// </summary>
  public void ChangeSlotParam(int slotIndex, string key, object objValue)
  {
    ZParamSet paramSet = _slotToParamSet[slotIndex];
    paramSet.SetParam(key, objValue);
    CheckForChanges(slotIndex);
    paramSet.ConfirmChanges();
    DoChangeSlotParam(slotIndex, key, objValue);
  }
  protected abstract void DoChangeSlotParam(int slotIndex, string key, object objValue);

  /// <summary>
  /// For example, a stored "InMenu" parses to SlotState.InMenu.
  /// </summary>
  public SlotState GetSlotState(int slotIndex)
  {
    string stateStr = GetSlotParam<string>(slotIndex, SlotParamKey.slotState);
    SlotState state = (SlotState)ZEnum.FromString(typeof(SlotState), stateStr);
    return state;
  }

  public void SetSlotState(int slotIndex, SlotState state)
  {
    ChangeSlotParam(slotIndex, SlotParamKey.slotState, state.ToString());
  }

  public void SetSelfSlotState(SlotState state)
  {
    SetSlotState(localSlotIndex, state);
  }

  public ZCharacterType GetCharacterType(int slotIndex)
  {
    string characterTypeStr           = GetSlotParam<string>(slotIndex, SlotParamKey.characterType);
    ZCharacterType characterType      = (ZCharacterType)ZEnum.FromString(typeof(ZCharacterType), characterTypeStr);
    return characterType;
  }

  public void SetCharacterType(int slotIndex, ZCharacterType characterType)
  {
    ChangeSlotParam(slotIndex, SlotParamKey.characterType, characterType.ToString());
  }

  public void SetSelfCharacterType(ZCharacterType characterType)
  {
    SetCharacterType(localSlotIndex, characterType);
  }

  public string GetSlotPlayerName(int slotIndex)
  {
    string name = GetSlotParam<string>(slotIndex, SlotParamKey.playerName);
    return name;
  }

  /// <summary>
  /// The stored text is parsed with DateTime.Parse, which applies the current culture's date rules.
  /// </summary>
  public System.DateTime GetSlotSendTime(int slotIndex)
  {
    string sendTimeStr          = GetSlotParam<string>(slotIndex, SlotParamKey.sendTime);
    System.DateTime sendTime    = System.DateTime.Parse(sendTimeStr);
    
    return sendTime;
  }


  /// <summary>
  /// Lazy iterator that skips slots lacking a playerId key, so empty or cleared slots add nothing.
  /// The order follows the dictionary's enumeration.
  /// </summary>
  public IEnumerable<string> GetPartyPlayerIds()
  {
    foreach (var pIt in _slotToParamSet)
    {
      if (pIt.Value.ContainsParam(SlotParamKey.playerId))
      {
        yield return pIt.Value.GetParam<string>(SlotParamKey.playerId);
      }
    }
  }

  /// <summary>
  /// After Clear, the Empty state is written back through ChangeSlotParam, so the diff events fire
  /// and DoChangeSlotParam sends the change out.
  /// </summary>
  protected void ClearSlotParamSet(int slotIndex)
  {
    ZParamSet paramSet = _slotToParamSet[slotIndex];
    paramSet.Clear();
    SetSlotState(slotIndex, SlotState.Empty);
  }

  /// <summary>
  /// The result maps each int slot index to that slot's own Hashtable, which is the shape
  /// AllSlotsFromHashtable reads back.
  /// </summary>
  protected Hashtable AllSlotsToHashtable()
  {
    Hashtable result = new Hashtable();
    foreach (var pIt in _slotToParamSet)
    {
      result[pIt.Key] = SlotToHashtable(pIt.Key);
    }

    return result;
  }

  /// <summary>
  /// Every key must be a boxed int and every value a Hashtable, or the casts throw. Slots absent
  /// from data or listed in exceptIndexes keep their current values.
  /// </summary>
  protected void AllSlotsFromHashtable(Hashtable data, params int[] exceptIndexes)
  {
    foreach (var keyIt in data.Keys)
    {
      int slotIndex = (int)keyIt;
      if (!exceptIndexes.Contains(slotIndex))
        SlotFromHashtable(slotIndex, (Hashtable)data[keyIt]);
    }
  }


  protected Hashtable SlotToHashtable(int slotIndex)
  {
    Hashtable result = _slotToParamSet[slotIndex].ToHashtable();
    return result;
  }

  /// <summary>
  /// Applies received data without calling DoChangeSlotParam, so incoming values are not sent back
  /// out. Events still fire through CheckForChanges.
  /// </summary>
  protected void SlotFromHashtable(int slotIndex, Hashtable data)
  {
    _slotToParamSet[slotIndex].SetFromHashtable(data);

    CheckForChanges(slotIndex);

    _slotToParamSet[slotIndex].ConfirmChanges();
  }
 
  /// <summary>
  /// Sends the menu to the root screen, then starts the job that cancels the match master.
  /// </summary>
  protected void CancelParty()
  {
    owner.menuController.NavigateStrong(
      JalriNor.Model.ZDirWay.Forward, ZGDfiMenuScreenType.Root, null);
    ZGDfiMenuJobCancelMatchMaster jobCancel = new ZGDfiMenuJobCancelMatchMaster();
    jobCancel.Begin();
  }

  protected void Activate()
  {
    // The flag is set before subscribing, so a status change raised during subscription already
    // passes the _isActivated check.
    _isActivated            = true;
    ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventStatusChange += OnPhotonStatusChange;
    DoActivate();
  }

  protected void Deactivate()
  {
    _isActivated            = false;
    ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.eventStatusChange -= OnPhotonStatusChange;
    DoDeactivate();
  }

  protected virtual void DoActivate() {}
  protected virtual void DoDeactivate() {}

  /// <summary>
  /// The code reads diffLocal as the new values, diffRemote as the previous ones, and changedKeys
  /// as the keys reported as deleted. For example, InMenu to Empty raises a change, then
  /// player-leave and an alert. Invited to Empty raises only the change.
  /// </summary>
  private void CheckForChanges(int slotIndex)
  {
    ZParamSet paramSet = _slotToParamSet[slotIndex];

    Dictionary<string, object> diffLocal  = new Dictionary<string, object>();
    Dictionary<string, object> diffRemote = new Dictionary<string, object>();
    List<string> changedKeys              = new List<string>();
    if (paramSet.GetDiff(diffLocal, diffRemote, changedKeys))
    {
      foreach (var pIt in diffLocal)
      {
        _eventSlotParamChanged(slotIndex, pIt.Key, pIt.Value);

        if (pIt.Key == SlotParamKey.slotState)
        {
          if (diffRemote.ContainsKey(SlotParamKey.slotState))
          {
            string oldState = (string)diffRemote[SlotParamKey.slotState];
            string newState = (string)diffLocal[SlotParamKey.slotState];
            if (newState == SlotState.Empty.ToString() && oldState != SlotState.Invited.ToString())
            {
              _eventPlayerLeave(slotIndex);

              string playerName = null;

              // The previous name is tried first because clearing the slot can remove it. If no
              // name is found anywhere, null is formatted into the message.
              if (diffRemote.ContainsKey(SlotParamKey.playerName))
              {
                playerName = (string)diffRemote[SlotParamKey.playerName];
              }
              else if (paramSet.ContainsParam(SlotParamKey.playerName))
              {
                playerName = paramSet.GetParam<string>(SlotParamKey.playerName);
              }
              else
              {
                // Anonymous slot.
              }

              ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
                TalmeTro.ZLocUtility.String("alert_view_title_notification"),
                TalmeTro.ZLocUtility.StringFormat("alert_view_message_party_disconnect_joiner", new object[] {playerName}),
                -1,
                true,
                new ZGDfiLocalizedString[]
                {
                  TalmeTro.ZLocUtility.String("menu_btn_ok")
                });
              jobShowAlert.Begin();
            }
          }
        }
      }

      // Deletion events are raised only after every change event for this slot.
      foreach (string key in changedKeys)
      {
        _eventSlotParamDeleted(slotIndex, key);
      }

      
    }
  }

  private void OnPhotonStatusChange(StatusCode photonStatus)
  {
    // Only Disconnect is handled, and every other status code is ignored.
    switch(photonStatus)
    {
      case StatusCode.Disconnect:
      {
        if (_isActivated)
        {
          ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
            TalmeTro.ZLocUtility.String("alert_view_title_connection_lost"),
            TalmeTro.ZLocUtility.String("alert_view_message_party_disconnect_self"),
            -1,
            true,
            true,
            new ZGDfiLocalizedString[]
            {
              TalmeTro.ZLocUtility.String("menu_btn_ok")
            });
          jobShowAlert.Begin();

          CancelParty();
        }
      }
      break;
    }
  }
}

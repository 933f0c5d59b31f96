/*
 * Declares shared callback delegate types, the enums and integer constants used for Android
 * dialogs, ad banners, Play Games achievements, leaderboards, connection state and cloud save
 * slots, and an event dispatcher interface. Listeners can be registered, removed and fired by
 * either a string name or an integer id, with or without a data payload.
 */
using System;

using JalriNor;
using JalriNor.Skeleton;

public delegate void EventHandlerFunction();
/// <summary>
/// Handlers of this type receive the event object, while EventHandlerFunction handlers take no
/// arguments.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);

public enum AndroidDialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4,
    CLOSED = 5,
}

public enum GADBannerSize
{
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5,
}

public enum GPAchievementState
{
    STATE_UNLOCKED = 0,
    STATE_REVEALED = 1,
    STATE_HIDDEN = 2,
}

public enum GPAchievementType
{
    TYPE_STANDARD = 0,
    TYPE_INCREMENTAL = 1,
}

public enum GPBoardTimeSpan
{
    TIME_SPAN_DAILY = 0,
    TIME_SPAN_WEEKLY = 1,
    TIME_SPAN_ALL_TIME = 2,
}

public enum GPCollectionType
{
    COLLECTION_PUBLIC = 0,
    COLLECTION_SOCIAL = 1,
}

public enum GPConnectionState
{
    STATE_UNCONFIGURED = 0,
    STATE_DISCONNECTED = 1,
    STATE_CONNECTING = 2,
    STATE_CONNECTED = 3,
}

/// <summary>
/// The slots are plain int constants rather than an enum, so slot numbers pass straight into int
/// parameters.
/// </summary>
public static class GoogleCloudSlot
{
    public const int SLOT_0 = 0;
    public const int SLOT_1 = 1;
    public const int SLOT_2 = 2;
    public const int SLOT_3 = 3;
}

/// <summary>
/// The numeric values run opposite to declaration order, so casting a stored int maps 0 to Female
/// and 2 to Unknown.
/// </summary>
public enum GoogleGenger
{
    Unknown = 2,
    Male = 1,
    Female = 0,
}

/// <summary>
/// Every operation comes in overloads keyed by string name or by integer id, and by handlers with
/// or without event data.
/// </summary>
public interface IDispatcher
{
    void addEventListener(string eventName, EventHandlerFunction handler);
    void addEventListener(int eventID, EventHandlerFunction handler);
    void addEventListener(string eventName, DataEventHandlerFunction handler);
    void addEventListener(int eventID, DataEventHandlerFunction handler);
    void removeEventListener(string eventName, EventHandlerFunction handler);
    void removeEventListener(int eventID, EventHandlerFunction handler);
    void removeEventListener(string eventName, DataEventHandlerFunction handler);
    void removeEventListener(int eventID, DataEventHandlerFunction handler);
    void dispatchEvent(int eventID);
    void dispatchEvent(int eventID, System.Object data);
    void dispatchEvent(string eventName);
    void dispatchEvent(string eventName, System.Object data);
    void dispatch(int eventID);
    void dispatch(int eventID, System.Object data);
    void dispatch(string eventName);
    void dispatch(string eventName, System.Object data);
    void clearEvents();
}

using System;
using System.Linq;

/// <summary>
/// Base class for Mission Actions
/// </summary>
public class ZGDfiMissionCounterBase
{
    private readonly ZGDfiMissionModeBase _missionMode;
    private bool _isBegun;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="missionMode">Related Mission Mode</param>
    public ZGDfiMissionCounterBase(ZGDfiMissionModeBase missionMode)
    {
        _missionMode = missionMode;
    }

    /// <summary>
    /// The Mission Mode
    /// </summary>
    public ZGDfiMissionModeBase missionMode { get { return _missionMode; } }

    /// <summary>
    /// Should don't take actions
    /// </summary>
    protected bool isLocked { get { return missionMode.mission.isComplete || missionMode.mission.isClosed; } }

    /// <summary>
    /// Is action already begun
    /// </summary>
    public bool isBegun { get { return _isBegun; } }

    #region Utilities
    /// <summary>
    /// Get a valid delta to take
    /// </summary>
    /// <param name="value">Desired value to take</param>
    /// <returns>Max valid value</returns>
    protected int GetCounterDelta(int value)
    {
        // Clamps to what remains. Example: req 10, cur 8, value 5 gives 2. With cur above req it
        // goes negative, and a negative value passes through.
        int delta = Math.Min(value, missionMode.reqCounter - missionMode.curCounter);

        return delta;
    }
    #endregion

    /// <summary>
    /// Begin the matching
    /// </summary>
    public void Begin()
    {
        // The flag is set after DoBegin, so it stays false if subscribing throws.
        DoBegin();
        _isBegun = true;
    }

    /// <summary>
    /// End the matching
    /// </summary>
    public void End()
    {
        DoEnd();
        _isBegun = false;
    }

    /// <summary>
    /// Begin the matching
    /// <remarks>(Should Override)</remarks>
    /// </summary>
    protected virtual void DoBegin()
    {
    }

    /// <summary>
    /// End the matching
    /// <remarks>(Should Override)</remarks>
    /// </summary>
    protected virtual void DoEnd()
    {
    }
}

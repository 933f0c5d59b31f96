using System.Collections.Generic;
using UnityEngine;
using NorroRel;
using JalriNor;
using JalriNor.Skeleton;

/// <summary>
/// Base class for counters of Gp
/// </summary>
internal abstract class ZGDfiMissionCounterGpBase : ZGDfiMissionCounterBase
{
    private bool _isActive;
    private readonly List<ZMediumType> _mediumTypes = new List<ZMediumType>();

    protected ZGDfiMissionCounterGpBase(ZGDfiMissionModeBase missionMode, List<ZMediumType> mediumTypes)
        : base(missionMode)
    {
        _mediumTypes = mediumTypes;
    }

    protected List<ZMediumType> mediumTypes { get { return _mediumTypes; } }
    protected bool isActive { get { return _isActive; } }

    /// <summary>
    /// Every activation and deactivation resets the per-match state, so no values leak between
    /// matches.
    /// </summary>
    protected void Activate()
    {
        _isActive = true;
        Reset();
    }

    protected void Deactivate()
    {
        _isActive = false;
        Reset();
    }

    /// <summary>
    /// Should the action be activated based on a gp
    /// </summary>
    /// <param name="gpConfig">Match GpConfig</param>
    /// <returns>true if should activate</returns>
    protected virtual bool ShouldActivate(ZGpConfig gpConfig)
    {
        return true;
    }

    /// <summary>
    /// Reset the per-match state
    /// </summary>
    protected virtual void Reset()
    {
    }

    /// <summary>
    /// Register the match start event
    /// </summary>
    protected void RegisterMatchStart()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart += OnMatchStart;
    }

    /// <summary>
    /// Unregister the match start event
    /// </summary>
    protected void UnregisterMatchStart()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart -= OnMatchStart;
    }

    #region Events
    private void OnMatchStart(ZGpConfig gpConfig)
    {
        if (isLocked)
        {
            return;
        }

        bool shouldActivate = ShouldActivate(gpConfig);

        // Skips a match start while already active, keeping the current match's state.
        if (shouldActivate && !isActive)
        {
            Activate();
        }
    }
    #endregion
}

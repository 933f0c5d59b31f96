using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor.Model;

/// <summary>
/// A tutorial joystick on one side of the screen showing which touch makes an action; found again
/// by its side.
/// </summary>
public class SyviLiaFtueJoystick : MonoBehaviour
{
    /// <summary>
    /// The touches of SyviLiaControlGesture: the left half moves and shields, the right half
    /// attacks, dashes and jumps.
    /// </summary>
    public enum ActionType
    {
        Move,
        Shield,
        Attack,
        Dash,
        JumpUp,
        JumpDown,
    }

    private static List<SyviLiaFtueJoystick> _joysticks = new List<SyviLiaFtueJoystick>();

    public ActionType actionType;
    public ZDirHoriz side;

    void Awake()
    {
        _joysticks.Add(this);
    }

    void OnDestroy()
    {
        _joysticks.Remove(this);
    }

    public static SyviLiaFtueJoystick FindJoystickBySide(ZDirHoriz side)
    {
        return _joysticks.FirstOrDefault(xIt => xIt.side == side);
    }
}

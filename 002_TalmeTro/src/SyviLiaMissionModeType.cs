using System;


/// <summary>
/// Explicit int backing for the mission counting mode.
/// </summary>
public enum SyviLiaMissionModeType : int
{
 Accum,
 Reset,
 Progress
}

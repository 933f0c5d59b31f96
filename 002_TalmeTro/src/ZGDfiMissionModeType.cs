/*
 * How a mission counter behaves: Accum, Reset or Progress, valued 0 to 2.
 */
using System;


public enum ZGDfiMissionModeType : int
{
 Accum,
 Reset,
 Progress
}

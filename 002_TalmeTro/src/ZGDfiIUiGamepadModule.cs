/*
 * Holds settable callbacks for gamepad key-down, add, remove and back events, plus playersIndeces
 * and Activate/Deactivate.
 */
using System;


public interface ZGDfiIUiGamepadModule
{
 int[] playersIndeces { get; }
 Action< int, int > eventGamepadKeyDown { get; set; }
 Action< int > eventGamepadAdd { get; set; }
 Action< int > eventGamepadRemove { get; set; }
 Action eventBackSimulate { get; set; }

 void Activate();
 void Deactivate();
}

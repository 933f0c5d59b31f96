/// <summary>
/// A gamepad core that queries nothing: its array fields are never assigned, so every getter
/// returns null and CleanDevicesList does nothing.
/// </summary>
internal class ZGamepadManagerCoreDefault : ZGDfiGamepadManager.ZIGamepadManagerCore
{
	// DATA
	private int[] _devicesIds;
	private int[] _tempArrayInt;
	private float[] _tempArrayFloat;

	// METHODS
	public int[] GetGamepadsIdsNative()
	{
		return _devicesIds;
	}
	
	public int[] GetButtonStates(int deviceId)
	{
		return _tempArrayInt;
	}
	
	public  float[] GetAxesStates(int deviceId)
	{
		return _tempArrayFloat;
	}
	
	public void CleanDevicesList()
	{}
}

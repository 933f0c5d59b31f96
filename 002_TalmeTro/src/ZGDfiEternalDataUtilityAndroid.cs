/*
 * Android string store that gets the current Unity activity when it is built and passes reads and
 * writes to the activity's ReadFileFromDevice and WriteFileOnDevice methods.
 */
#region Using Directives

using UnityEngine;

#endregion

public class ZGDfiEternalDataUtilityAndroid : ZGDfiEternalDataUtility.IZGDfiEternalDataProvider
{
	public ZGDfiEternalDataUtilityAndroid ()
	{
		_javaClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		_javaObject = _javaClass.GetStatic<AndroidJavaObject>( "currentActivity" );
	}
	
	public string GetStringForKey( string key )
	{
		return _javaObject.Call<string>( "ReadFileFromDevice", key );
	}

	/// <summary>
	/// The Java call gets the key first and the value second, the reverse of this method's
	/// parameters.
	/// </summary>
	public void SetStringForKey( string keyValue, string key )
	{
		_javaObject.Call( "WriteFileOnDevice", key, keyValue );
	}

	public void DeleteKey( string key )
	{
	}

	private AndroidJavaClass _javaClass;
	private AndroidJavaObject _javaObject;
}

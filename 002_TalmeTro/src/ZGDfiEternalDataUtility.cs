/// <summary>
/// Holds one key/value string store chosen in the static constructor: any run outside the editor
/// gets the Android provider and the editor gets the default one. utility returns that same
/// instance each time. SetStringForKey takes the value first, then the key.
/// </summary>
public static class ZGDfiEternalDataUtility
{
	public interface IZGDfiEternalDataProvider
	{
		string GetStringForKey( string key );
		/// <summary>
		/// Установка значения
		/// </summary>
		/// <param name="keyValue">Key value.</param>
		/// <param name="key">Ключ</param>
		void SetStringForKey( string keyValue, string key);
		void DeleteKey( string key );
	}
	
	static ZGDfiEternalDataUtility()
	{
		if( !UnityEngine.Application.isEditor )
		{
			_dataProvider = new ZGDfiEternalDataUtilityAndroid();
		}
		else
		{
			_dataProvider = new ZGDfiEternalDataUtilityDefault();
		}
	}
	
	public static IZGDfiEternalDataProvider utility
	{
		get
		{
			return _dataProvider;
		}
	}

	static private IZGDfiEternalDataProvider _dataProvider;
}

namespace LitJson
{
	// Importer delegate for: typeof(byte), avoiding boxing
	internal delegate object ImporterFunc (object input);
	/// <summary>
	/// Generic converter from a parsed JSON value of type TJson to TValue.
	/// </summary>
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}

namespace LitJson
{
	// Exporter delegate for: typeof(byte), avoiding boxing
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	/// <summary>
	/// Generic form that takes a typed value, so no cast from object is needed.
	/// </summary>
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}

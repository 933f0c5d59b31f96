/*
 * Turns JSON text into nested plain values with LitJson's token reader, and writes such values
 * back through a JsonWriter. Parse reads the first token and hands it to ReadValue, which recurses
 * into objects and arrays; Write recurses the other way over dictionaries and lists.
 */
using System.Collections.Generic;
using LitJson;

namespace JalriNor.Data {
	/// <summary>
	/// JSON text to plain values and back: objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
	/// numbers int, long or double.
	/// </summary>
	public static class ZJson {
		public static object Parse( string json ) {
			JsonReader reader = new JsonReader( json );
			// The reader starts before the first token; this Read moves onto it so ReadValue sees
			// its kind.
			reader.Read();
			return ReadValue( reader );
		}

		/// <summary>
		/// Only IDictionary&lt;string, object&gt; and IList&lt;object&gt; are written as
		/// containers; any type not matched below, a float included, is written as its ToString
		/// text, which makes it a JSON string.
		/// </summary>
		public static void Write( JsonWriter writer, object value ) {
			if ( value == null ) {
				writer.Write( null );
			}
			else if ( value is IDictionary<string, object> dict ) {
				writer.WriteObjectStart();
				foreach ( KeyValuePair<string, object> it in dict ) {
					writer.WritePropertyName( it.Key );
					Write( writer, it.Value );
				}
				writer.WriteObjectEnd();
			}
			else if ( value is IList<object> list ) {
				writer.WriteArrayStart();
				foreach ( object it in list ) {
					Write( writer, it );
				}
				writer.WriteArrayEnd();
			}
			else if ( value is int i ) { writer.Write( i ); }
			else if ( value is long l ) { writer.Write( l ); }
			else if ( value is double d ) { writer.Write( d ); }
			else if ( value is bool b ) { writer.Write( b ); }
			else { writer.Write( value.ToString() ); }
		}

		private static object ReadValue( JsonReader reader ) {
			switch ( reader.Token ) {
				case JsonToken.ObjectStart:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					// Each Read here lands on a property name, or on ObjectEnd, which ends the
					// loop.
					while ( reader.Read() && reader.Token != JsonToken.ObjectEnd ) {
						string key = (string)reader.Value;
						// Moves from the property name onto the token of its value.
						reader.Read();
						dict[key] = ReadValue( reader );
					}
					return dict;
				case JsonToken.ArrayStart:
					List<object> list = new List<object>();
					while ( reader.Read() && reader.Token != JsonToken.ArrayEnd ) {
						list.Add( ReadValue( reader ) );
					}
					return list;
				case JsonToken.Null:
					return null;
				default:
					// Strings, numbers and booleans: the token's own value.
					return reader.Value;
			}
		}
	}
}

/*
 * Holds a tree of JSON values in memory: each section maps keys to stored values, nested ZSections
 * and List<object> arrays. Loading parses text with ZJson and turns plain dictionaries into
 * sections; Serialize turns them back and writes with ZJson. Reads and writes go through
 * GetHolder, which walks a key path of sections from this one, and values move between stored and
 * returned form through ToStored, Unmask and ConvertTo. A section stored below takes on its
 * parent's token, and changing the token remasks every stored int, in arrays and nested sections
 * too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

namespace JalriNor.Data {
	/// <summary>
	/// A JSON object: values, nested sections and arrays reached by a key path. With a protection token set,
	/// int values are kept XOR-ed with it in memory, so they cannot be found there by their plain value.
	/// </summary>
	public class ZSection {
		/// <summary>
		/// Stored form: ints XOR-ed with the token, floats as doubles, nested sections and lists as
		/// objects, other values as given.
		/// </summary>
		private Dictionary<string, object> _values = new Dictionary<string, object>();
		/// <summary>
		/// Zero at creation, so masking leaves ints unchanged until a token is set.
		/// </summary>
		private int _protectionToken;
		/// <summary>
		/// One multicast delegate per key, built up with + and -.
		/// </summary>
		private Dictionary<string, Action<string, object>> _observers = new Dictionary<string, Action<string, object>>();

		//=========================================================
		#region Creation

		public static ZSection LoadFromResources( string path ) {
			// The path is relative to a Resources folder and has no file extension.
			TextAsset textAsset = (TextAsset)Resources.Load( path, typeof( TextAsset ) );
			return CreateFromJson( textAsset.text );
		}

		public static ZSection TryLoadFromFile( string path ) {
			ZSection section = null;
			// A missing file gives null without any read.
			if ( File.Exists( path ) ) {
				section = TryCreateFromJson( File.ReadAllText( path ) );
			}
			return section;
		}

		/// <summary>
		/// Null when the text is null or is no JSON object. Trailing NULs (ZCryptUtility's zero padding) are ignored.
		/// </summary>
		public static ZSection TryCreateFromJson( string json ) {
			ZSection section = null;
			if ( json != null ) {
				object plain = null;
				try {
					// A parse error leaves plain null, and a top value that is an array or scalar
					// is no dictionary; both end as a null section.
					plain = ZJson.Parse( json.TrimEnd( '\0' ) );
				}
				catch ( JsonException ) {
				}
				Dictionary<string, object> dict = plain as Dictionary<string, object>;
				if ( dict != null ) {
					section = FromPlain( dict );
				}
			}
			return section;
		}

		public static ZSection CreateFromJson( string json ) {
			ZSection section = TryCreateFromJson( json );
			if ( section == null ) {
				throw new FormatException( "Not a JSON object: " + json );
			}
			return section;
		}

		#endregion

		//=========================================================
		#region Values

		public int protectionToken {
			get { return _protectionToken; }
			set {
				// diff turns values masked with the old token into values masked with the new one:
				// (v ^ old) ^ (old ^ new) = v ^ new. Example: old 0, new 5, stored 3 becomes 3 ^ 5
				// = 6, and Unmask gives 6 ^ 5 = 3.
				int diff = _protectionToken ^ value;
				_protectionToken = value;
				// The keys are copied first, since writing through the indexer while enumerating
				// Keys would break the enumeration.
				foreach ( string key in new List<string>( _values.Keys ) ) {
					_values[key] = Remask( _values[key], diff );
				}
			}
		}

		public IEnumerable<string> allKeys { get { return _values.Keys; } }
		public int keysCount { get { return _values.Count; } }

		public T GetValue<T>( string key, params string[] path ) {
			return ConvertTo<T>( GetRaw( key, path ) );
		}

		public T TryGetValue<T>( T defaultValue, string key, params string[] path ) {
			object raw;
			// A value that is present but of another kind gives the default instead of throwing;
			// any number counts for a numeric T (see IsOfType).
			T value = TryGetRaw( key, path, out raw ) && IsOfType<T>( raw ) ? ConvertTo<T>( raw ) : defaultValue;
			return value;
		}

		public bool HasKey( string key, params string[] path ) {
			object raw;
			return TryGetRaw( key, path, out raw );
		}

		public bool HasValue<T>( string key, params string[] path ) {
			object raw;
			return TryGetRaw( key, path, out raw ) && IsOfType<T>( raw );
		}

		public void SetupValue<T>( T value, string key, params string[] path ) {
			string lastKey;
			ZSection holder = GetHolder( key, path, true, out lastKey );
			// Missing sections on the path are made first; the value is masked with the holder's
			// token.
			holder._values[lastKey] = holder.ToStored( value );
			Action<string, object> observer;
			// Observers are looked up on the holder, so one added on this section sees only keys
			// set directly in it; they get the value as passed, not its stored form.
			if ( holder._observers.TryGetValue( lastKey, out observer ) && observer != null ) {
				observer( lastKey, value );
			}
		}

		/// <summary>
		/// The observer is called with the key and the new value each time a value is set up at the key.
		/// </summary>
		public void AddValueObserver( string key, Action<string, object> observer ) {
			Action<string, object> observers;
			_observers.TryGetValue( key, out observers );
			// Delegate + with a null first operand gives the observer alone, so the first add
			// needs no special case.
			_observers[key] = observers + observer;
		}

		public void RemoveValueObserver( string key, Action<string, object> observer ) {
			Action<string, object> observers;
			if ( _observers.TryGetValue( key, out observers ) ) {
				// Removing the last observer leaves null under the key, which SetupValue checks
				// for.
				_observers[key] = observers - observer;
			}
		}

		public ZSection GetOrSetupSection( string key, params string[] path ) {
			string lastKey;
			ZSection holder = GetHolder( key, path, true, out lastKey );
			object value;
			// A key holding a non-section value is replaced by a new empty section.
			if ( !holder._values.TryGetValue( lastKey, out value ) || !( value is ZSection ) ) {
				value = new ZSection();
				// Set through SetupValue so the new section takes the holder's token and the key's
				// observers are told.
				holder.SetupValue( value, lastKey );
			}
			return (ZSection)value;
		}

		public void RemoveValue( string key, params string[] path ) {
			string lastKey;
			// No sections are made: a missing path leaves nothing to remove, and no observer is
			// called.
			ZSection holder = GetHolder( key, path, false, out lastKey );
			if ( holder != null ) {
				holder._values.Remove( lastKey );
			}
		}

		#endregion

		//=========================================================
		#region Arrays

		public bool HasArray( string key, params string[] path ) {
			object raw;
			return TryGetRaw( key, path, out raw ) && raw is List<object>;
		}

		public int GetArrayLength( string key, params string[] path ) {
			return GetArray( key, path ).Count;
		}

		public T GetArrayValue<T>( int index, string key, params string[] path ) {
			// Array items are masked like plain values, so each is unmasked before conversion; an
			// index out of range throws from List.
			return ConvertTo<T>( Unmask( GetArray( key, path )[index] ) );
		}

		public bool HasArrayValue<T>( T value, string key, params string[] path ) {
			bool hasValue = false;
			if ( HasArray( key, path ) ) {
				foreach ( object it in GetArray( key, path ) ) {
					object raw = Unmask( it );
					// The loop goes on after a match; the result is whether any item equals value
					// once converted to T.
					hasValue |= IsOfType<T>( raw ) && Equals( ConvertTo<T>( raw ), value );
				}
			}
			return hasValue;
		}

		public void SetupNextArrayValue<T>( T value, string key, params string[] path ) {
			string lastKey;
			ZSection holder = GetHolder( key, path, true, out lastKey );
			object array;
			// A key holding a non-list is replaced by a new empty list; unlike SetupValue, no
			// observer is called.
			if ( !holder._values.TryGetValue( lastKey, out array ) || !( array is List<object> ) ) {
				array = new List<object>();
				holder._values[lastKey] = array;
			}
			( (List<object>)array ).Add( holder.ToStored( value ) );
		}

		public void RemoveArrayValue( int index, string key, params string[] path ) {
			// Items after the index move down by one.
			GetArray( key, path ).RemoveAt( index );
		}

		#endregion

		//=========================================================
		#region Json

		public string Serialize() {
			JsonWriter writer = new JsonWriter();
			// ToPlain unmasks ints and turns sections into dictionaries, so the text holds plain
			// values whatever the token.
			ZJson.Write( writer, ToPlain() );
			return writer.ToString();
		}

		public void Save( string path ) {
			string folder = Path.GetDirectoryName( path );
			// A bare file name has an empty folder, and CreateDirectory throws on an empty path.
			if ( !string.IsNullOrEmpty( folder ) ) {
				Directory.CreateDirectory( folder );
			}
			File.WriteAllText( path, Serialize() );
		}

		#endregion

		//=========================================================
		#region Implementation

		private static ZSection FromPlain( Dictionary<string, object> dict ) {
			ZSection section = new ZSection();
			foreach ( KeyValuePair<string, object> it in dict ) {
				// The new section has a zero token, so loaded ints are stored as parsed.
				section._values[it.Key] = FromPlainValue( it.Value );
			}
			return section;
		}

		private static object FromPlainValue( object value ) {
			if ( value is Dictionary<string, object> dict ) {
				return FromPlain( dict );
			}
			if ( value is List<object> list ) {
				// Lists are copied item by item, with nested dictionaries turned into sections.
				return list.ConvertAll( FromPlainValue );
			}
			return value;
		}

		private Dictionary<string, object> ToPlain() {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach ( KeyValuePair<string, object> it in _values ) {
				dict[it.Key] = ToPlainValue( it.Value );
			}
			return dict;
		}

		private object ToPlainValue( object stored ) {
			if ( stored is ZSection section ) {
				return section.ToPlain();
			}
			if ( stored is List<object> list ) {
				// Items are unmasked with this section's token, the one SetupNextArrayValue masked
				// them with.
				return list.ConvertAll( ToPlainValue );
			}
			return Unmask( stored );
		}

		private object ToStored( object value ) {
			if ( value is ZSection section ) {
				// A section stored as a value takes this section's token, which remasks its ints;
				// the same object is stored.
				section.protectionToken = _protectionToken;
			}
			else if ( value is int i ) {
				// Only ints are masked; longs and doubles are stored as they are.
				return i ^ _protectionToken;
			}
			else if ( value is float f ) {
				// Going through decimal keeps the float's shown digits: 0.1f gives 0.1, where a
				// direct cast gives 0.10000000149011612.
				return (double)(decimal)f;
			}
			return value;
		}

		private object Unmask( object stored ) {
			return stored is int i ? i ^ _protectionToken : stored;
		}

		private object Remask( object stored, int diff ) {
			if ( stored is int i ) {
				return i ^ diff;
			}
			if ( stored is ZSection section ) {
				// The nested section's setter works out its own diff from its old token and
				// remasks its values.
				section.protectionToken = _protectionToken;
			}
			else if ( stored is List<object> list ) {
				for ( int it = 0; it < list.Count; it++ ) {
					// Items are remasked in place; a section in an array goes through the section
					// branch.
					list[it] = Remask( list[it], diff );
				}
			}
			return stored;
		}

		/// <summary>
		/// The section holding the last key of the path; with isSetup the missing sections on the way are made.
		/// </summary>
		private ZSection GetHolder( string key, string[] path, bool isSetup, out string lastKey ) {
			// Example: key "a" with path {"b", "c"} walks into section a, then b, and returns b
			// with lastKey "c"; the first key names a section whenever the path is not empty.
			ZSection holder = this;
			lastKey = key;
			foreach ( string it in path ) {
				object child;
				// A non-section value on the way counts as missing; with isSetup it is replaced by
				// a new section.
				if ( !holder._values.TryGetValue( lastKey, out child ) || !( child is ZSection ) ) {
					if ( !isSetup ) {
						return null;
					}
					child = new ZSection();
					holder.SetupValue( child, lastKey );
				}
				holder = (ZSection)child;
				lastKey = it;
			}
			return holder;
		}

		private bool TryGetRaw( string key, string[] path, out object raw ) {
			raw = null;
			string lastKey;
			ZSection holder = GetHolder( key, path, false, out lastKey );
			bool hasValue = holder != null && holder._values.TryGetValue( lastKey, out raw );
			// Unmasked with the holder's token, the one the value was masked with; a list comes
			// back with its items still masked.
			raw = hasValue ? holder.Unmask( raw ) : null;
			return hasValue;
		}

		private object GetRaw( string key, string[] path ) {
			object raw;
			if ( !TryGetRaw( key, path, out raw ) ) {
				throw new KeyNotFoundException( "ZSection has no value at " + key + ( path.Length > 0 ? "/" + string.Join( "/", path ) : "" ) );
			}
			return raw;
		}

		private List<object> GetArray( string key, string[] path ) {
			// Through GetRaw a missing key throws KeyNotFoundException, and a value that is no
			// list throws InvalidCastException.
			return (List<object>)GetRaw( key, path );
		}

		private static bool IsOfType<T>( object raw ) {
			Type type = typeof( T );
			if ( raw is T ) {
				return true;
			}
			bool isNumber = raw is int || raw is long || raw is double;
			// Parsed numbers may be int, long or double whatever T asks for, so any number passes
			// for a numeric T and ConvertTo converts it; a double asked for as int is rounded to
			// even, 2.5 giving 2 and 3.5 giving 4.
			return isNumber && ( type == typeof( int ) || type == typeof( long ) || type == typeof( float ) || type == typeof( double ) );
		}

		private static T ConvertTo<T>( object raw ) {
			// A null raw becomes null for a reference T.
			if ( raw is T || raw == null ) {
				return (T)raw;
			}
			// InvariantCulture keeps a string such as "1.5" converting the same on every device
			// locale.
			return (T)Convert.ChangeType( raw, typeof( T ), CultureInfo.InvariantCulture );
		}

		#endregion
	}
}

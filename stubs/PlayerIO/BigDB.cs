// Stand-in for the PlayerIO client (not PlayerIO): BigDB, the game's tables of objects, kept in memory and shared
// by every Client of the process. Written from the game's callers; answers arrive on a later frame.
using System;
using System.Collections.Generic;

namespace PlayerIOClient {
	public class BigDB {
		class Index {
			public string[] properties;
			public bool descending;
		}

		// table -> key -> saved properties; table -> index name -> index.
		static readonly Dictionary<string, Dictionary<string, Dictionary<string, object>>> _tables =
			new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
		static readonly Dictionary<string, Index> _indexes = new Dictionary<string, Index>();

		readonly Client _client;

		internal BigDB( Client client ) {
			_client = client;
			if ( _indexes.Count == 0 ) {
				DefaultIndexes();
			}
		}

		// For tests: an index of a table over the given properties (an index not defined is one ascending
		// property of the index's name). The leaderboard reads PlayerInfo's "rating" best first.
		public static void hostAddIndex( string table, string index, bool descending, params string[] properties ) {
			_indexes[table + "/" + index] = new Index { properties = properties, descending = descending };
		}

		// Saved objects of a table, for tests; a missing table answers an empty list.
		public static List<DatabaseObject> hostObjects( string table ) {
			List<DatabaseObject> list = new List<DatabaseObject>();
			foreach ( string key in Table( table ).Keys ) {
				list.Add( Copy( table, key ) );
			}
			return list;
		}

		internal static void ResetStore() {
			_tables.Clear();
			_indexes.Clear();
			DefaultIndexes();
		}

		static void DefaultIndexes() {
			hostAddIndex( "PlayerInfo", "rating", true, "rating" );
		}

		// The player's own object: table PlayerObjects, key = the connected user id.
		public void LoadMyPlayerObject( Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback ) {
			LoadOrCreate( "PlayerObjects", _client.ConnectUserId, successCallback, errorCallback );
		}

		// Answers null when the table has no such key.
		public void Load( string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate { Ok( successCallback, Copy( table, key ) ); } );
		}

		public void LoadOrCreate( string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate {
				if ( string.IsNullOrEmpty( key ) ) {
					throw new PlayerIOError( ErrorCode.GeneralError, "No key" );
				}
				if ( !Table( table ).ContainsKey( key ) ) {
					Table( table )[key] = new Dictionary<string, object>();
				}
				Ok( successCallback, Copy( table, key ) );
			} );
		}

		// One entry per key, in the keys' order; null for a missing key.
		public void LoadKeys( string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate {
				DatabaseObject[] objects = new DatabaseObject[keys == null ? 0 : keys.Length];
				for ( int i = 0; i < objects.Length; i++ ) {
					objects[i] = Copy( table, keys[i] );
				}
				Ok( successCallback, objects );
			} );
		}

		public void DeleteKeys( string table, string[] keys, Callback successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate {
				foreach ( string key in keys ?? new string[0] ) {
					Table( table ).Remove( key );
				}
				if ( successCallback != null ) {
					successCallback();
				}
			} );
		}

		// indexPath fixes the index's first properties; start and stop (null: open) bound the next one,
		// both included, in the index's order. Objects lacking an indexed property are not in the index.
		public void LoadRange( string table, string index, object[] indexPath, object start, object stop, int limit,
		                       Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate {
				List<string> keys = Range( table, index, indexPath, start, stop );
				if ( limit > 0 && keys.Count > limit ) {
					keys.RemoveRange( limit, keys.Count - limit );
				}
				DatabaseObject[] objects = new DatabaseObject[keys.Count];
				for ( int i = 0; i < objects.Length; i++ ) {
					objects[i] = Copy( table, keys[i] );
				}
				Ok( successCallback, objects );
			} );
		}

		public void DeleteRange( string table, string index, object[] indexPath, object start, object stop,
		                         Callback successCallback, Callback<PlayerIOError> errorCallback ) {
			Answer( table, errorCallback, delegate {
				foreach ( string key in Range( table, index, indexPath, start, stop ) ) {
					Table( table ).Remove( key );
				}
				if ( successCallback != null ) {
					successCallback();
				}
			} );
		}

		// The object's properties as they are now; written on a later frame.
		internal static void Save( DatabaseObject obj, Callback successCallback, Callback<PlayerIOError> errorCallback ) {
			Dictionary<string, object> values = DatabaseObject.DeepCopy( obj.values );
			Answer( obj.Table, errorCallback, delegate {
				if ( obj.Table == null || string.IsNullOrEmpty( obj.Key ) ) {
					throw new PlayerIOError( ErrorCode.GeneralError, "The object does not belong to a table" );
				}
				Table( obj.Table )[obj.Key] = values;
				if ( successCallback != null ) {
					successCallback();
				}
			} );
		}

		static void Answer( string table, Callback<PlayerIOError> errorCallback, Action action ) {
			PlayerIO.Later( delegate {
				try {
					if ( string.IsNullOrEmpty( table ) ) {
						throw new PlayerIOError( ErrorCode.GeneralError, "No table" );
					}
					action();
				} catch ( PlayerIOError error ) {
					if ( errorCallback == null ) {
						throw;
					}
					errorCallback( error );
				}
			} );
		}

		static void Ok<T>( Callback<T> successCallback, T value ) {
			if ( successCallback != null ) {
				successCallback( value );
			}
		}

		static Dictionary<string, Dictionary<string, object>> Table( string table ) {
			Dictionary<string, Dictionary<string, object>> rows;
			if ( !_tables.TryGetValue( table, out rows ) ) {
				rows = new Dictionary<string, Dictionary<string, object>>();
				_tables[table] = rows;
			}
			return rows;
		}

		static DatabaseObject Copy( string table, string key ) {
			Dictionary<string, object> values;
			if ( key == null || !Table( table ).TryGetValue( key, out values ) ) {
				return null;
			}
			return new DatabaseObject( table, key, DatabaseObject.DeepCopy( values ) );
		}

		static List<string> Range( string table, string indexName, object[] indexPath, object start, object stop ) {
			Index index;
			if ( !_indexes.TryGetValue( table + "/" + indexName, out index ) ) {
				index = new Index { properties = new[] { indexName }, descending = false };
			}
			int fixedCount = indexPath == null ? 0 : indexPath.Length;
			if ( fixedCount > index.properties.Length ) {
				throw new PlayerIOError( ErrorCode.GeneralError, "The index path is longer than the index " + indexName );
			}
			List<string> keys = new List<string>();
			foreach ( KeyValuePair<string, Dictionary<string, object>> row in Table( table ) ) {
				bool match = true;
				for ( int i = 0; i < index.properties.Length && match; i++ ) {
					object value;
					match = row.Value.TryGetValue( index.properties[i], out value );
					if ( match && i < fixedCount ) {
						match = Compare( value, indexPath[i] ) == 0;
					} else if ( match && i == fixedCount ) {
						int sign = index.descending ? -1 : 1;
						match = ( start == null || sign * Compare( value, start ) >= 0 ) && ( stop == null || sign * Compare( value, stop ) <= 0 );
					}
				}
				if ( match ) {
					keys.Add( row.Key );
				}
			}
			Dictionary<string, Dictionary<string, object>> rows = Table( table );
			keys.Sort( delegate( string a, string b ) {
				for ( int i = 0; i < index.properties.Length; i++ ) {
					int c = Compare( rows[a][index.properties[i]], rows[b][index.properties[i]] );
					if ( c != 0 ) {
						return index.descending ? -c : c;
					}
				}
				return string.CompareOrdinal( a, b );
			} );
			return keys;
		}

		// Numbers compare by value, strings ordinally, dates by time; other kinds by their type's name.
		static int Compare( object a, object b ) {
			if ( IsNumber( a ) && IsNumber( b ) ) {
				return Convert.ToDouble( a ).CompareTo( Convert.ToDouble( b ) );
			}
			if ( a is string && b is string ) {
				return string.CompareOrdinal( (string)a, (string)b );
			}
			if ( a is DateTime && b is DateTime ) {
				return ( (DateTime)a ).CompareTo( (DateTime)b );
			}
			if ( a is bool && b is bool ) {
				return ( (bool)a ).CompareTo( (bool)b );
			}
			return string.CompareOrdinal( a == null ? "" : a.GetType().Name, b == null ? "" : b.GetType().Name );
		}

		internal static bool IsNumber( object value ) {
			return value is int || value is uint || value is float || value is double;
		}
	}
}

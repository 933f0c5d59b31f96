// Stand-in for the PlayerIO client (not PlayerIO): DatabaseObject, one object of a BigDB table, as the game's
// callers use it. Reading a property that is not there throws a PlayerIOError, so callers check Contains first.
using System;
using System.Collections.Generic;

namespace PlayerIOClient {
	public class DatabaseObject {
		internal Dictionary<string, object> values;

		// A free object, not in a table until it is given one; the game only uses objects that BigDB gave it.
		public DatabaseObject() : this( null, null, new Dictionary<string, object>() ) {
		}

		internal DatabaseObject( string table, string key, Dictionary<string, object> values ) {
			Table = table;
			Key = key;
			this.values = values;
		}

		public string Table { get; private set; }
		public string Key { get; private set; }

		// The property names, copied, so a caller may change the object while it walks them.
		public ICollection<string> Properties {
			get { return new List<string>( values.Keys ); }
		}

		public bool Contains( string property ) {
			return values.ContainsKey( property );
		}

		public DatabaseObject Set( string property, string value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, int value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, uint value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, float value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, double value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, bool value ) { return Put( property, value ); }
		public DatabaseObject Set( string property, DateTime value ) { return Put( property, value ); }

		public bool Remove( string property ) {
			return values.Remove( property );
		}

		public void Clear() {
			values.Clear();
		}

		public string GetString( string property ) { return (string)Get( property, typeof( string ) ); }
		public int GetInt( string property ) { return Convert.ToInt32( Get( property, typeof( int ) ) ); }
		public float GetFloat( string property ) { return Convert.ToSingle( Get( property, typeof( float ) ) ); }
		public double GetDouble( string property ) { return Convert.ToDouble( Get( property, typeof( double ) ) ); }
		public bool GetBool( string property ) { return (bool)Get( property, typeof( bool ) ); }
		public DateTime GetDateTime( string property ) { return (DateTime)Get( property, typeof( DateTime ) ); }

		// Writes the object back to its table.
		public void Save() {
			Save( null, null );
		}

		public void Save( Callback successCallback, Callback<PlayerIOError> errorCallback ) {
			BigDB.Save( this, successCallback, errorCallback );
		}

		public override string ToString() {
			return "DatabaseObject " + Table + "/" + Key + " (" + values.Count + " properties)";
		}

		DatabaseObject Put( string property, object value ) {
			if ( string.IsNullOrEmpty( property ) ) {
				throw new PlayerIOError( ErrorCode.GeneralError, "No property name" );
			}
			if ( value == null ) {
				values.Remove( property );
			} else {
				values[property] = value;
			}
			return this;
		}

		// Numbers convert to another number type; any other kind must be read as what it was written as.
		object Get( string property, Type type ) {
			object value;
			if ( !values.TryGetValue( property, out value ) ) {
				throw new PlayerIOError( ErrorCode.GeneralError, "Property does not exist: " + property );
			}
			bool numeric = type == typeof( int ) || type == typeof( uint ) || type == typeof( float ) || type == typeof( double );
			if ( value.GetType() != type && !( numeric && BigDB.IsNumber( value ) ) ) {
				throw new PlayerIOError( ErrorCode.GeneralError, "Property " + property + " is a " + value.GetType().Name + ", not a " + type.Name );
			}
			return value;
		}

		// The values are all immutable, so a copy of the dictionary is a copy of the object.
		internal static Dictionary<string, object> DeepCopy( Dictionary<string, object> source ) {
			return new Dictionary<string, object>( source );
		}
	}
}

using System.Reflection;

namespace JalriNor.DotNet {
	public static class ZFieldFinder {
		/// <summary>
		/// The name of the first static field of TClass that holds the value, or null.
		/// </summary>
		public static string StaticFieldName<TClass, TValue>( TValue value ) {
			foreach ( FieldInfo it in typeof( TClass ).GetFields( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static ) ) {
				if ( it.FieldType == typeof( TValue ) && Equals( it.GetValue( null ), value ) ) {
					return it.Name;
				}
			}
			return null;
		}
	}
}

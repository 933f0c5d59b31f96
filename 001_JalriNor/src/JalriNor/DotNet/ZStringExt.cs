using System.Collections.Generic;
using System.Text;

namespace JalriNor.DotNet {
	public static class ZStringExt {
		/// <summary>
		/// "PhotonManager" gives "photon_manager", "HTTPServer" gives "http_server".
		/// </summary>
		public static string ToUnderscoreDelimitted( this string str ) {
			StringBuilder builder = new StringBuilder();
			for ( int i = 0; i < str.Length; i++ ) {
				char c = str[i];
				if ( i > 0 && char.IsUpper( c ) ) {
					char prev = str[i - 1];
					bool isWordStart = char.IsLower( prev ) || char.IsDigit( prev )
						|| ( char.IsUpper( prev ) && i + 1 < str.Length && char.IsLower( str[i + 1] ) );
					if ( isWordStart ) {
						builder.Append( '_' );
					}
				}
				builder.Append( char.ToLowerInvariant( c ) );
			}
			return builder.ToString();
		}

		/// <summary>
		/// The string without the first occurrence of the substring; asserts that there is one.
		/// </summary>
		public static string StringByRemovingSubstring( this string str, string substring ) {
			int index = str.IndexOf( substring );
			ZDebug.Assert( index >= 0, "'{0}' does not contain '{1}'", str, substring );
			return str.Remove( index, substring.Length );
		}

		/// <summary>
		/// The string without the first occurrence of the substring, or the string itself when there is none.
		/// </summary>
		public static string StringByTryRemovingSubstring( this string str, string substring ) {
			int index = str.IndexOf( substring );
			return index >= 0 ? str.Remove( index, substring.Length ) : str;
		}

		public static string ToCommaString( this IEnumerable<string> strings ) {
			return string.Join( ",", strings );
		}
	}
}

/*
 * Routes trace, warning and assert messages into named streams. A stream is registered the first
 * time something is logged to it, and eventLogStreamAdd is raised then. A stream is displayed
 * unless it was hidden. Displayed messages first raise eventPreDisplayMessage and then go to
 * Unity's console at a level chosen by the stream. Assert logs its message, raises
 * eventPreAssertException and then throws.
 */
using System;
using System.Collections.Generic;

namespace JalriNor {
	/// <summary>
	/// Log with named streams (ZLogStream); messages of a displayed stream go to UnityEngine.Debug.
	/// </summary>
	public static class ZDebug {
		/// <summary>
		/// Streams are kept in order of first use, so logStreams yields them in that order.
		/// </summary>
		private static List<string> _logStreams = new List<string>();
		/// <summary>
		/// This set holds the hidden streams rather than the shown ones, so a stream shows by
		/// default, and a stream can be hidden before anything is logged to it.
		/// </summary>
		private static HashSet<string> _hiddenStreams = new HashSet<string>();

		public static event Action<string> eventLogStreamAdd;
		public static event Action<string> eventPreDisplayMessage;
		public static event Action<string> eventPreAssertException;

		public static IEnumerable<string> logStreams { get { return _logStreams; } }

		public static void LogSetDisplayedStream( string logStream, bool isDisplayed ) {
			if ( isDisplayed ) {
				_hiddenStreams.Remove( logStream );
			}
			else {
				_hiddenStreams.Add( logStream );
			}
		}

		public static bool IsLogStreamDisplayed( string logStream ) {
			return !_hiddenStreams.Contains( logStream );
		}

		public static void Trace( string format, params object[] args ) {
			Log( ZLogStream.app, Format( format, args ) );
		}

		/// <summary>
		/// Logs a warning when the condition does not hold.
		/// </summary>
		public static void Warning( bool condition, string format, params object[] args ) {
			if ( !condition ) {
				Log( ZLogStream.warning, Format( format, args ) );
			}
		}

		/// <summary>
		/// A call such as Warning(false, "text", x) binds to the format overload above, because
		/// string is a closer match than object for the second argument.
		/// </summary>
		public static void Warning( bool condition, params object[] messages ) {
			if ( !condition ) {
				Log( ZLogStream.warning, string.Join( " ", messages ) );
			}
		}

		public static void Warning( string message ) {
			Log( ZLogStream.warning, message );
		}

		/// <summary>
		/// When the condition does not hold: logs, raises eventPreAssertException and throws.
		/// </summary>
		public static void Assert( bool condition, string format, params object[] args ) {
			if ( !condition ) {
				string message = Format( format, args );
				Log( ZLogStream.assert, message );
				if ( eventPreAssertException != null ) {
					// Listeners run before the throw, so an exception from one of them replaces
					// the InvalidOperationException.
					eventPreAssertException( message );
				}
				throw new InvalidOperationException( message );
			}
		}

		private static string Format( string format, params object[] args ) {
			// With no arguments the format is returned unchanged, so braces in a plain message are
			// not parsed and cannot make string.Format throw.
			return args.Length > 0 ? string.Format( format, args ) : format;
		}

		private static void Log( string logStream, string message ) {
			if ( !_logStreams.Contains( logStream ) ) {
				_logStreams.Add( logStream );
				if ( eventLogStreamAdd != null ) {
					eventLogStreamAdd( logStream );
				}
			}
			if ( IsLogStreamDisplayed( logStream ) ) {
				if ( eventPreDisplayMessage != null ) {
					eventPreDisplayMessage( message );
				}
				if ( logStream == ZLogStream.warning ) {
					UnityEngine.Debug.LogWarning( message );
				}
				else if ( logStream == ZLogStream.assert ) {
					UnityEngine.Debug.LogError( message );
				}
				else {
					UnityEngine.Debug.Log( message );
				}
			}
		}
	}
}

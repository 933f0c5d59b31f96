// Stand-in for the Unity engine (not Unity): inert services: Debug (to stdout), Screen (1280x720), Input (key
// and touch state that the host sets), SystemInfo (this machine), TouchScreenKeyboard, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class Debug {
		public static void Log( object message ) => Write( "", message );
		public static void Log( object message, Object context ) => Write( "", message );
		public static void LogWarning( object message ) => Write( "Warning: ", message );
		public static void LogWarning( object message, Object context ) => Write( "Warning: ", message );
		public static void LogError( object message ) => Write( "Error: ", message );
		public static void LogError( object message, Object context ) => Write( "Error: ", message );
		public static void LogException( Exception e ) => Write( "Exception: ", e );
		public static void LogException( Exception e, Object context ) => Write( "Exception: ", e );
		public static void DrawLine( Vector3 start, Vector3 end ) { }
		public static void DrawLine( Vector3 start, Vector3 end, Color color ) { }
		public static void DrawLine( Vector3 start, Vector3 end, Color color, float duration ) { }

		static readonly object _lock = new object();
		static void Write( string prefix, object message ) {
			lock ( _lock ) Console.WriteLine( prefix + ( message ?? "Null" ) );
		}
	}

	public static class Screen {
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	// Keyboard state. The host (or a test) calls SetKey before a frame; EngineHost.Step calls EndFrame at the
	// end of each frame, which clears the frame's down/up edges and inputString.
	public static class Input {
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();

		public static bool GetKey( KeyCode key ) => _held.Contains( key );
		public static bool GetKeyDown( KeyCode key ) => _down.Contains( key );
		public static bool GetKeyUp( KeyCode key ) => _up.Contains( key );
		// Characters typed this frame; the host may set it for one frame.
		public static string inputString { get; set; } = "";
		public static string[] GetJoystickNames() => new string[0];

		public static void SetKey( KeyCode key, bool pressed ) {
			if ( pressed ) { if ( _held.Add( key ) ) _down.Add( key ); }
			else if ( _held.Remove( key ) ) _up.Add( key );
		}
		public static void EndFrame() { _down.Clear(); _up.Clear(); inputString = ""; _touches.RemoveAll( t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ); }

		// Touches: the host sets the fingers down this frame; an ended or cancelled one is dropped at the frame's end.
		static readonly List<Touch> _touches = new List<Touch>();
		public static int touchCount => _touches.Count;
		public static Touch GetTouch( int index ) => _touches[index];
		public static void SetTouches( params Touch[] touches ) { _touches.Clear(); _touches.AddRange( touches ); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class SystemInfo {
		static string _id;
		// A stable id of this machine: a hash of /etc/machine-id, or of the host name when there is none.
		public static string deviceUniqueIdentifier {
			get {
				if ( _id != null ) return _id;
				string seed = null;
				try { if ( File.Exists( "/etc/machine-id" ) ) seed = File.ReadAllText( "/etc/machine-id" ).Trim(); } catch ( IOException ) { }
				if ( string.IsNullOrEmpty( seed ) ) seed = Environment.MachineName;
				return _id = Convert.ToHexString( SHA1.HashData( Encoding.UTF8.GetBytes( seed ) ) ).ToLowerInvariant();
			}
		}
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static DeviceType deviceType => DeviceType.Desktop;
	}

	public class TouchScreenKeyboard {
		public string text { get; set; }
		public bool active { get; set; } = true;
		public bool done { get; set; }
		public static bool visible => false;

		public static TouchScreenKeyboard Open( string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false ) =>
			new TouchScreenKeyboard { text = text ?? "" };
	}

	public struct LayerMask {
		public int value;
		static readonly string[] _builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly List<string> _user = new List<string>();

		// The engine's built-in layers keep their numbers; the project's own layers (set in the editor, not
		// written here) get the free numbers from 8 on, in the order they are first asked for.
		public static int NameToLayer( string name ) {
			int i = Array.IndexOf( _builtIn, name );
			if ( i >= 0 ) return i;
			if ( string.IsNullOrEmpty( name ) ) return -1;
			lock ( _user ) {
				i = _user.IndexOf( name );
				if ( i < 0 ) { if ( _user.Count >= 24 ) return -1; _user.Add( name ); i = _user.Count - 1; }
				return 8 + i;
			}
		}
		public static implicit operator int( LayerMask m ) => m.value;
		public static implicit operator LayerMask( int v ) => new LayerMask { value = v };
	}
}

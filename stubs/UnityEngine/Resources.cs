// Stand-in for UnityEngine.Resources and TextAsset (not Unity). Text assets come from the shipped Resources/ folder
// next to the program; missing art of an asked type is a blank placeholder of that type; prefabs are engine assets
// and are not written, so their loads answer null as Unity does for an absent asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] _bytes;
		public TextAsset() : this( new byte[0] ) { }
		internal TextAsset( byte[] bytes ) { _bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString( _bytes ).TrimStart( '\uFEFF' ); } }
		public byte[] bytes { get { return _bytes; } }
	}

	public static class Resources {
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> _hostAssets = new Dictionary<string, Object>();

		public static Object Load( string path ) { return Load( path, null ); }
		public static T Load<T>( string path ) where T : Object { return Load( path, typeof( T ) ) as T; }

		public static Object Load( string path, Type systemTypeInstance ) {
			Type type = systemTypeInstance ?? typeof( Object );
			string key = path + "|" + type.FullName;
			if ( _loaded.TryGetValue( key, out Object cached ) && cached ) return cached;
			if ( _hostAssets.TryGetValue( path, out Object hostAsset ) && hostAsset && type.IsInstanceOfType( hostAsset ) ) return hostAsset;
			Object asset = null;
			if ( type.IsAssignableFrom( typeof( TextAsset ) ) ) {
				string file = FindFile( path );
				if ( file != null ) asset = new TextAsset( File.ReadAllBytes( file ) );
			}
			else if ( typeof( Object ).IsAssignableFrom( type ) && !typeof( GameObject ).IsAssignableFrom( type )
				&& !typeof( Component ).IsAssignableFrom( type ) && !type.IsAbstract ) {
				asset = (Object)Activator.CreateInstance( type, true );
			}
			if ( asset == null ) return null;
			asset.name = Path.GetFileName( path );
			_loaded[key] = asset;
			return asset;
		}

		// Every loaded object, active or not: the scene's objects and components and the loaded assets.
		public static Object[] FindObjectsOfTypeAll( Type type ) {
			var list = new List<Object>( EngineHost.FindObjects( type, true ) );
			foreach ( Object o in _loaded.Values ) if ( o && type.IsInstanceOfType( o ) ) list.Add( o );
			return EngineHost.TypedArray( list, type );
		}

		static string FindFile( string path ) {
			string full = Path.Combine( AppContext.BaseDirectory, "Resources", path );
			string dir = Path.GetDirectoryName( full ), stem = Path.GetFileName( full );
			if ( !Directory.Exists( dir ) ) return null;
			foreach ( string f in Directory.GetFiles( dir, stem + ".*" ) ) {
				if ( Path.GetFileNameWithoutExtension( f ) == stem && !f.EndsWith( ".meta" ) ) return f;
			}
			return null;
		}

		internal static void Reset() { _loaded.Clear(); _hostAssets.Clear(); }
	}
}

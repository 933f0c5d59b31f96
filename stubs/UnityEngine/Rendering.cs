// Stand-in for the Unity engine (not Unity): rendering types as data holders (nothing is drawn): Renderer,
// MeshRenderer, MeshFilter, Mesh, Material, Shader, Texture, Texture2D, Camera, GUITexture, ParticleSystem.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] _shared = new Material[0];
		bool _instanced;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; }
		/// <summary>
		/// Here visible only means enabled on an object that is active in the hierarchy; Unity
		/// instead reports whether any camera sees the renderer.
		/// </summary>
		public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;

		public Material sharedMaterial {
			get => _shared.Length > 0 ? _shared[0] : null;
			set { _shared = new[] { value }; _instanced = false; }
		}
		public Material[] sharedMaterials { get => (Material[])_shared.Clone(); set { _shared = (Material[])( value ?? new Material[0] ).Clone(); _instanced = false; } }
		// The renderer's own copy of its first material, made on first use as the engine does.
		public Material material {
			get {
				if ( _shared.Length == 0 || _shared[0] == null ) return null;
				if ( !_instanced ) { _shared[0] = new Material( _shared[0] ) { name = _shared[0].name + " (Instance)" }; _instanced = true; }
				return _shared[0];
			}
			set { sharedMaterial = value; _instanced = true; }
		}
		/// <summary>
		/// Unlike Unity's, this getter instantiates nothing and just returns a copy of the shared
		/// array; the setter clears the instanced flag.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Returns the shared mesh itself, creating an empty one if none is set, where Unity gives
		/// the filter its own copy.
		/// </summary>
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];

		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		// Per-vertex normals: the normalized sum of the normals of the triangles that use the vertex.
		public void RecalculateNormals() {
			var n = new Vector3[vertices.Length];
			for ( int i = 0; i + 2 < triangles.Length; i += 3 ) {
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross( vertices[b] - vertices[a], vertices[c] - vertices[a] );
				n[a] += f; n[b] += f; n[c] += f;
			}
			for ( int i = 0; i < n.Length; i++ ) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> _all = new Dictionary<string, Shader>();
		public static Shader Find( string name ) {
			lock ( _all ) {
				// An unknown name makes and caches a new shader here, where Unity's Shader.Find
				// returns null for a shader it cannot find.
				if ( !_all.TryGetValue( name ?? "", out Shader s ) ) _all[name ?? ""] = s = new Shader { name = name };
				return s;
			}
		}
	}

	public class Material : Object {
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material( Shader shader ) { this.shader = shader; name = ""; }
		public Material( Material source ) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D() : this( 1, 1 ) { }
		public Texture2D( int width, int height ) { this.width = width; this.height = height; }

		// A valid PNG of the texture's size, every pixel clear (nothing is drawn here).
		public byte[] EncodeToPNG() {
			int w = Math.Max( 1, width ), h = Math.Max( 1, height );
			var ms = new MemoryStream();
			ms.Write( new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 } );
			var ihdr = new MemoryStream();
			WriteBE( ihdr, w ); WriteBE( ihdr, h );
			ihdr.Write( new byte[] { 8, 6, 0, 0, 0 } ); // 8-bit RGBA
			Chunk( ms, "IHDR", ihdr.ToArray() );
			var raw = new MemoryStream();
			using ( var z = new ZLibStream( raw, CompressionLevel.Fastest, true ) ) {
				var row = new byte[1 + w * 4];
				for ( int y = 0; y < h; y++ ) z.Write( row );
			}
			Chunk( ms, "IDAT", raw.ToArray() );
			Chunk( ms, "IEND", new byte[0] );
			return ms.ToArray();
		}

		static void WriteBE( Stream s, int v ) { s.WriteByte( (byte)( v >> 24 ) ); s.WriteByte( (byte)( v >> 16 ) ); s.WriteByte( (byte)( v >> 8 ) ); s.WriteByte( (byte)v ); }
		static void Chunk( Stream s, string type, byte[] data ) {
			WriteBE( s, data.Length );
			var body = new byte[4 + data.Length];
			for ( int i = 0; i < 4; i++ ) body[i] = (byte)type[i];
			Array.Copy( data, 0, body, 4, data.Length );
			s.Write( body );
			uint crc = 0xFFFFFFFF;
			foreach ( byte b in body ) {
				crc ^= b;
				for ( int k = 0; k < 8; k++ ) crc = ( crc & 1 ) != 0 ? ( crc >> 1 ) ^ 0xEDB88320u : crc >> 1;
			}
			WriteBE( s, (int)~crc );
		}
	}

	// A camera maps world and screen points as an orthographic view centred on its position (rotation and
	// perspective are not modelled). orthographicSize is half the view's height in world units.
	public class Camera : Behaviour {
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float aspect => (float)pixelWidth / pixelHeight;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		// The enabled camera of an active object tagged "MainCamera"; failing that, the first enabled camera.
		public static Camera main {
			// When no enabled camera is tagged MainCamera, this falls back to the first enabled
			// camera, where Unity returns null.
			get {
				Camera first = null;
				foreach ( Object o in FindObjectsOfType( typeof( Camera ) ) ) {
					var c = (Camera)o;
					if ( !c.enabled ) continue;
					if ( c.gameObject.tag == "MainCamera" ) return c;
					first ??= c;
				}
				return first;
			}
		}

		Vector3 Origin => transform != null ? transform.position : Vector3.zero;

		public Vector3 WorldToViewportPoint( Vector3 p ) {
			Vector3 o = Origin;
			return new Vector3( 0.5f + ( p.x - o.x ) / ( 2 * orthographicSize * aspect ), 0.5f + ( p.y - o.y ) / ( 2 * orthographicSize ), p.z - o.z );
		}
		public Vector3 ViewportToWorldPoint( Vector3 v ) {
			Vector3 o = Origin;
			return new Vector3( o.x + ( v.x - 0.5f ) * 2 * orthographicSize * aspect, o.y + ( v.y - 0.5f ) * 2 * orthographicSize, o.z + v.z );
		}
		public Vector3 ViewportToScreenPoint( Vector3 v ) => new Vector3( v.x * pixelWidth, v.y * pixelHeight, v.z );
		public Vector3 ScreenToViewportPoint( Vector3 s ) => new Vector3( s.x / pixelWidth, s.y / pixelHeight, s.z );
		public Vector3 WorldToScreenPoint( Vector3 p ) => ViewportToScreenPoint( WorldToViewportPoint( p ) );
		public Vector3 ScreenToWorldPoint( Vector3 s ) => ViewportToWorldPoint( ScreenToViewportPoint( s ) );
	}

	public class GUITexture : Behaviour {
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

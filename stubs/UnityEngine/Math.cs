// Stand-in for the Unity engine (not Unity): value types and math (Vector2/3/4, Quaternion, Color, Color32, Rect,
// Mathf, Random), written from the project's calls. Angles are in degrees as the callers expect.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 : IEquatable<Vector2> {
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2( 0, 0 );
		public static Vector2 one => new Vector2( 1, 1 );
		public static Vector2 up => new Vector2( 0, 1 );
		public static Vector2 right => new Vector2( 1, 0 );

		public float sqrMagnitude => x * x + y * y;
		public float magnitude => (float)Math.Sqrt( x * x + y * y );
		public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }
		public void Normalize() { float m = magnitude; if ( m > 1e-5f ) { x /= m; y /= m; } else { x = 0; y = 0; } }
		public void Scale( Vector2 s ) { x *= s.x; y *= s.y; }

		public static float Dot( Vector2 a, Vector2 b ) => a.x * b.x + a.y * b.y;
		public static float Distance( Vector2 a, Vector2 b ) => ( a - b ).magnitude;
		public static Vector2 Scale( Vector2 a, Vector2 b ) => new Vector2( a.x * b.x, a.y * b.y );
		public static Vector2 Lerp( Vector2 a, Vector2 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
		public static Vector2 MoveTowards( Vector2 a, Vector2 b, float maxDelta ) {
			Vector2 d = b - a; float m = d.magnitude;
			return m <= maxDelta || m == 0 ? b : a + d / m * maxDelta;
		}
		/// <summary>
		/// A zero vector normalizes to zero here, so the dot product is 0 and the result is 90
		/// degrees; Unity returns 0 when either vector is zero.
		/// </summary>
		public static float Angle( Vector2 a, Vector2 b ) =>
			(float)( Math.Acos( Mathf.Clamp( Dot( a.normalized, b.normalized ), -1, 1 ) ) * Mathf.Rad2Deg );

		public static Vector2 operator +( Vector2 a, Vector2 b ) => new Vector2( a.x + b.x, a.y + b.y );
		public static Vector2 operator -( Vector2 a, Vector2 b ) => new Vector2( a.x - b.x, a.y - b.y );
		public static Vector2 operator -( Vector2 a ) => new Vector2( -a.x, -a.y );
		public static Vector2 operator *( Vector2 a, float d ) => new Vector2( a.x * d, a.y * d );
		public static Vector2 operator *( float d, Vector2 a ) => new Vector2( a.x * d, a.y * d );
		public static Vector2 operator /( Vector2 a, float d ) => new Vector2( a.x / d, a.y / d );
		public static bool operator ==( Vector2 a, Vector2 b ) => ( a - b ).sqrMagnitude < 1e-10f;
		public static bool operator !=( Vector2 a, Vector2 b ) => !( a == b );
		public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y, 0 );
		public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );

		public bool Equals( Vector2 o ) => x.Equals( o.x ) && y.Equals( o.y );
		public override bool Equals( object o ) => o is Vector2 v && Equals( v );
		public override int GetHashCode() => HashCode.Combine( x, y );
		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y );
	}

	public struct Vector3 : IEquatable<Vector3> {
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public Vector3( float x, float y ) { this.x = x; this.y = y; z = 0; }

		public static Vector3 zero => new Vector3( 0, 0, 0 );
		public static Vector3 one => new Vector3( 1, 1, 1 );
		public static Vector3 up => new Vector3( 0, 1, 0 );
		public static Vector3 down => new Vector3( 0, -1, 0 );
		public static Vector3 left => new Vector3( -1, 0, 0 );
		public static Vector3 right => new Vector3( 1, 0, 0 );
		public static Vector3 forward => new Vector3( 0, 0, 1 );
		public static Vector3 back => new Vector3( 0, 0, -1 );

		public float this[int i] {
			get => i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException();
			set { if ( i == 0 ) x = value; else if ( i == 1 ) y = value; else if ( i == 2 ) z = value; else throw new IndexOutOfRangeException(); }
		}
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt( x * x + y * y + z * z );
		public Vector3 normalized { get { Vector3 v = this; v.Normalize(); return v; } }
		public void Normalize() { float m = magnitude; this = m > 1e-5f ? this / m : zero; }
		public void Scale( Vector3 s ) { x *= s.x; y *= s.y; z *= s.z; }

		public static float Dot( Vector3 a, Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross( Vector3 a, Vector3 b ) =>
			new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		public static float Distance( Vector3 a, Vector3 b ) => ( a - b ).magnitude;
		public static Vector3 Scale( Vector3 a, Vector3 b ) => new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
		public static Vector3 Normalize( Vector3 v ) => v.normalized;
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
		public static Vector3 MoveTowards( Vector3 a, Vector3 b, float maxDelta ) {
			Vector3 d = b - a; float m = d.magnitude;
			return m <= maxDelta || m == 0 ? b : a + d / m * maxDelta;
		}
		/// <summary>
		/// As in Vector2.Angle, a zero vector gives 90 degrees here, where Unity returns 0.
		/// </summary>
		public static float Angle( Vector3 a, Vector3 b ) =>
			(float)( Math.Acos( Mathf.Clamp( Dot( a.normalized, b.normalized ), -1, 1 ) ) * Mathf.Rad2Deg );
		public static Vector3 Min( Vector3 a, Vector3 b ) => new Vector3( Math.Min( a.x, b.x ), Math.Min( a.y, b.y ), Math.Min( a.z, b.z ) );
		public static Vector3 Max( Vector3 a, Vector3 b ) => new Vector3( Math.Max( a.x, b.x ), Math.Max( a.y, b.y ), Math.Max( a.z, b.z ) );

		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator -( Vector3 a ) => new Vector3( -a.x, -a.y, -a.z );
		public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
		public static Vector3 operator *( float d, Vector3 a ) => new Vector3( a.x * d, a.y * d, a.z * d );
		public static Vector3 operator /( Vector3 a, float d ) => new Vector3( a.x / d, a.y / d, a.z / d );
		public static bool operator ==( Vector3 a, Vector3 b ) => ( a - b ).sqrMagnitude < 1e-10f;
		public static bool operator !=( Vector3 a, Vector3 b ) => !( a == b );

		public bool Equals( Vector3 o ) => x.Equals( o.x ) && y.Equals( o.y ) && z.Equals( o.z );
		public override bool Equals( object o ) => o is Vector3 v && Equals( v );
		public override int GetHashCode() => HashCode.Combine( x, y, z );
		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
	}

	public struct Vector4 : IEquatable<Vector4> {
		public float x, y, z, w;
		public Vector4( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero => new Vector4( 0, 0, 0, 0 );
		/// <summary>
		/// This compares all four components exactly, while Unity's Vector4 == is approximate and
		/// is true when the squared length of the difference is below 1e-10.
		/// </summary>
		public static bool operator ==( Vector4 a, Vector4 b ) => a.Equals( b );
		public static bool operator !=( Vector4 a, Vector4 b ) => !a.Equals( b );
		public bool Equals( Vector4 o ) => x == o.x && y == o.y && z == o.z && w == o.w;
		public override bool Equals( object o ) => o is Vector4 v && Equals( v );
		public override int GetHashCode() => HashCode.Combine( x, y, z, w );
		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w );
	}

	public struct Quaternion : IEquatable<Quaternion> {
		public float x, y, z, w;
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion( 0, 0, 0, 1 );

		public static Quaternion AngleAxis( float angle, Vector3 axis ) {
			Vector3 n = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5, s = Math.Sin( h );
			return new Quaternion( (float)( n.x * s ), (float)( n.y * s ), (float)( n.z * s ), (float)Math.Cos( h ) );
		}
		// Unity's order: z first, then x, then y (about the fixed axes).
		public static Quaternion Euler( float x, float y, float z ) =>
			AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
		public static Quaternion Euler( Vector3 e ) => Euler( e.x, e.y, e.z );
		public static Quaternion Inverse( Quaternion q ) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if ( n == 0 ) n = 1;
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}
		public static float Dot( Quaternion a, Quaternion b ) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		/// <summary>
		/// Unity returns 0 when the dot product passes its equality test (above 0.999999), but this
		/// stub still takes Acos, so nearly equal rotations give a small nonzero angle: a dot of
		/// 0.9999995 gives about 0.11 degrees.
		/// </summary>
		public static float Angle( Quaternion a, Quaternion b ) =>
			(float)( Math.Acos( Math.Min( Math.Abs( Dot( a, b ) ), 1f ) ) * 2 * Mathf.Rad2Deg );

		public Vector3 eulerAngles {
			get {
				// Rotation matrix entries needed to undo Euler's y*x*z order.
				float r12 = 2 * ( y * z - w * x ), r10 = 2 * ( x * y + w * z ), r11 = 1 - 2 * ( x * x + z * z );
				float r02 = 2 * ( x * z + w * y ), r22 = 1 - 2 * ( x * x + y * y );
				float r20 = 2 * ( x * z - w * y ), r00 = 1 - 2 * ( y * y + z * z );
				float cx = (float)Math.Sqrt( r02 * r02 + r22 * r22 ), ax = Mathf.Atan2( -r12, cx ), ay, az;
				if ( cx > 1e-4f ) { ay = Mathf.Atan2( r02, r22 ); az = Mathf.Atan2( r10, r11 ); }
				else { ay = Mathf.Atan2( -r20, r00 ); az = 0; }
				return new Vector3( Mathf.Repeat( ax * Mathf.Rad2Deg, 360 ), Mathf.Repeat( ay * Mathf.Rad2Deg, 360 ), Mathf.Repeat( az * Mathf.Rad2Deg, 360 ) );
			}
			set { this = Euler( value ); }
		}

		public static Quaternion operator *( Quaternion a, Quaternion b ) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		public static Vector3 operator *( Quaternion q, Vector3 v ) {
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = 2 * Vector3.Cross( u, v );
			return v + q.w * t + Vector3.Cross( u, t );
		}
		public static bool operator ==( Quaternion a, Quaternion b ) => Dot( a, b ) > 0.999999f;
		public static bool operator !=( Quaternion a, Quaternion b ) => !( a == b );

		public bool Equals( Quaternion o ) => x == o.x && y == o.y && z == o.z && w == o.w;
		public override bool Equals( object o ) => o is Quaternion q && Equals( q );
		public override int GetHashCode() => HashCode.Combine( x, y, z, w );
		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w );
	}

	public struct Color : IEquatable<Color> {
		public float r, g, b, a;
		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) : this( r, g, b, 1 ) { }

		public static Color white => new Color( 1, 1, 1 );
		public static Color black => new Color( 0, 0, 0 );
		public static Color red => new Color( 1, 0, 0 );
		public static Color green => new Color( 0, 1, 0 );
		public static Color blue => new Color( 0, 0, 1 );
		public static Color yellow => new Color( 1, 0.92f, 0.016f );
		public static Color clear => new Color( 0, 0, 0, 0 );

		public static Color Lerp( Color x, Color y, float t ) {
			t = Mathf.Clamp01( t );
			return new Color( x.r + ( y.r - x.r ) * t, x.g + ( y.g - x.g ) * t, x.b + ( y.b - x.b ) * t, x.a + ( y.a - x.a ) * t );
		}
		public static Color operator *( Color x, float d ) => new Color( x.r * d, x.g * d, x.b * d, x.a * d );
		public static Color operator *( Color x, Color y ) => new Color( x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a );
		public static Color operator +( Color x, Color y ) => new Color( x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a );
		/// <summary>
		/// This compares the floats exactly, while Unity's Color == goes through Vector4 and so is
		/// approximate.
		/// </summary>
		public static bool operator ==( Color x, Color y ) => x.Equals( y );
		public static bool operator !=( Color x, Color y ) => !x.Equals( y );
		public static implicit operator Color( Color32 c ) => new Color( c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f );
		public static implicit operator Color32( Color c ) => new Color32(
			(byte)Math.Round( Mathf.Clamp01( c.r ) * 255 ), (byte)Math.Round( Mathf.Clamp01( c.g ) * 255 ),
			(byte)Math.Round( Mathf.Clamp01( c.b ) * 255 ), (byte)Math.Round( Mathf.Clamp01( c.a ) * 255 ) );

		public bool Equals( Color o ) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals( object o ) => o is Color c && Equals( c );
		public override int GetHashCode() => HashCode.Combine( r, g, b, a );
		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a );
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32( byte r, byte g, byte b, byte a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}

	public struct Rect : IEquatable<Rect> {
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Setting an edge keeps the opposite edge where it is.
		public float xMin { get => x; set { float max = x + width; x = value; width = max - value; } }
		public float yMin { get => y; set { float max = y + height; y = value; height = max - value; } }
		public float xMax { get => x + width; set => width = value - x; }
		public float yMax { get => y + height; set => height = value - y; }
		public Vector2 position { get => new Vector2( x, y ); set { x = value.x; y = value.y; } }
		public Vector2 size { get => new Vector2( width, height ); set { width = value.x; height = value.y; } }
		public Vector2 center {
			get => new Vector2( x + width / 2, y + height / 2 );
			set { x = value.x - width / 2; y = value.y - height / 2; }
		}
		public bool Contains( Vector2 p ) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		public bool Contains( Vector3 p ) => Contains( new Vector2( p.x, p.y ) );

		public static bool operator ==( Rect a, Rect b ) => a.Equals( b );
		public static bool operator !=( Rect a, Rect b ) => !a.Equals( b );
		public bool Equals( Rect o ) => x == o.x && y == o.y && width == o.width && height == o.height;
		public override bool Equals( object o ) => o is Rect r && Equals( r );
		public override int GetHashCode() => HashCode.Combine( x, y, width, height );
		public override string ToString() =>
			string.Format( CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height );
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;
		public const float NegativeInfinity = float.NegativeInfinity;

		public static float Abs( float f ) => Math.Abs( f );
		public static int Abs( int i ) => Math.Abs( i );
		public static float Min( float a, float b ) => a < b ? a : b;
		public static int Min( int a, int b ) => a < b ? a : b;
		public static float Max( float a, float b ) => a > b ? a : b;
		public static int Max( int a, int b ) => a > b ? a : b;
		public static float Clamp( float v, float min, float max ) => v < min ? min : v > max ? max : v;
		public static int Clamp( int v, int min, int max ) => v < min ? min : v > max ? max : v;
		public static float Clamp01( float v ) => Clamp( v, 0, 1 );
		public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Clamp01( t );
		public static float MoveTowards( float cur, float target, float maxDelta ) =>
			Math.Abs( target - cur ) <= maxDelta ? target : cur + Math.Sign( target - cur ) * maxDelta;
		public static float Round( float f ) => (float)Math.Round( f, MidpointRounding.ToEven );
		public static int RoundToInt( float f ) => (int)Math.Round( f, MidpointRounding.ToEven );
		public static float Floor( float f ) => (float)Math.Floor( f );
		public static float Ceil( float f ) => (float)Math.Ceiling( f );
		public static float Sign( float f ) => f >= 0 ? 1 : -1;
		public static float Sqrt( float f ) => (float)Math.Sqrt( f );
		public static float Pow( float f, float p ) => (float)Math.Pow( f, p );
		public static float Sin( float f ) => (float)Math.Sin( f );
		public static float Cos( float f ) => (float)Math.Cos( f );
		public static float Tan( float f ) => (float)Math.Tan( f );
		public static float Atan( float f ) => (float)Math.Atan( f );
		public static float Asin( float f ) => (float)Math.Asin( f );
		public static float Acos( float f ) => (float)Math.Acos( f );
		public static float Exp( float f ) => (float)Math.Exp( f );
		public static float Log( float f ) => (float)Math.Log( f );
		public static float Log10( float f ) => (float)Math.Log10( f );
		public static float Atan2( float y, float x ) => (float)Math.Atan2( y, x );
		public static float Repeat( float t, float length ) => Clamp( t - (float)Math.Floor( t / length ) * length, 0, length );
		public static float PingPong( float t, float length ) { t = Repeat( t, length * 2 ); return length - Math.Abs( t - length ); }
	}

	// Random numbers for gameplay; Range(int,int) excludes max, Range(float,float) includes both ends.
	public static class Random {
		static System.Random _rng = new System.Random();
		public static int seed { set => _rng = new System.Random( value ); }
		public static float value => (float)_rng.NextDouble();
		public static int Range( int min, int max ) => min < max ? _rng.Next( min, max ) : min;
		public static float Range( float min, float max ) => min + (float)_rng.NextDouble() * ( max - min );
	}
}

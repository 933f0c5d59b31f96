using System.Collections.Generic;
using UnityEngine;

namespace JalriNor {
	public static class ZMath {
		/// <summary>
		/// min &lt;= value &lt;= max.
		/// </summary>
		public static bool BoundII( this float value, float min, float max ) { return min <= value && value <= max; }
		public static bool BoundII( this int value, int min, int max ) { return min <= value && value <= max; }

		/// <summary>
		/// min &lt; value &lt;= max.
		/// </summary>
		public static bool BoundEI( this float value, float min, float max ) { return min < value && value <= max; }

		public static float ClipFloat( float value, float min, float max ) { return Mathf.Min( Mathf.Max( value, min ), max ); }
		public static int ClipInt( int value, int min, int max ) { return Mathf.Min( Mathf.Max( value, min ), max ); }

		public static bool AboutEquals( float a, float b, float epsilon ) { return Mathf.Abs( a - b ) <= epsilon; }

		/// <summary>
		/// True with the given probability (0..1).
		/// </summary>
		public static bool PlayRandom_0_1( float probability ) { return Random.value < probability; }

		/// <summary>
		/// A key picked at random, each with the chance of its weight among the sum of weights.
		/// </summary>
		public static T RandomValue<T>( this Dictionary<T, float> weights ) {
			float sum = 0;
			foreach ( float it in weights.Values ) {
				sum += it;
			}
			float point = Random.value * sum;
			T value = default( T );
			foreach ( KeyValuePair<T, float> it in weights ) {
				value = it.Key;
				point -= it.Value;
				if ( point < 0 ) {
					break;
				}
			}
			return value;
		}
	}
}

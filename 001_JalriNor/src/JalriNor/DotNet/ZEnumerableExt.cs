using System;
using System.Collections.Generic;

namespace JalriNor.DotNet {
	public static class ZEnumerableExt {
		public static int LastIndex<T>( this IList<T> list ) {
			return list.Count - 1;
		}

		/// <summary>
		/// One of the items, each with the same chance.
		/// </summary>
		public static T GetRandom<T>( this IEnumerable<T> items ) {
			List<T> list = new List<T>( items );
			return list[UnityEngine.Random.Range( 0, list.Count )];
		}

		/// <summary>
		/// Adds 1 to the weight of the key (0 when it has none).
		/// </summary>
		public static void AddWeight<T>( this Dictionary<T, float> weights, T key ) {
			float weight;
			weights.TryGetValue( key, out weight );
			weights[key] = weight + 1;
		}

		public static int SumFixed<T>( this IEnumerable<T> items, Func<T, int> selector ) {
			int sum = 0;
			foreach ( T it in items ) {
				sum += selector( it );
			}
			return sum;
		}
	}
}

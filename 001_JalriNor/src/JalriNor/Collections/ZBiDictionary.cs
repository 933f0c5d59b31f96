/*
 * Keeps a one-to-one map as two dictionaries held in step, one from left to right and one from
 * right to left, so a value is found from either side by a dictionary lookup. Add writes both
 * dictionaries, and enumeration walks only the left-to-right one.
 */
using System.Collections;
using System.Collections.Generic;

namespace JalriNor.Collections
{
	/// <summary>
	/// Two-way map: every left value and every right value is unique. The indexers throw for values not in it.
	/// </summary>
	public class ZBiDictionary<TLeft, TRight> : IEnumerable<KeyValuePair<TLeft, TRight>>
	{
		private Dictionary<TLeft, TRight> _leftToRight = new Dictionary<TLeft, TRight>();
		private Dictionary<TRight, TLeft> _rightToLeft = new Dictionary<TRight, TLeft>();

		public TRight this[TLeft left] { get { return _leftToRight[left]; } }
		public TLeft this[TRight right] { get { return _rightToLeft[right]; } }

		public void Add(TLeft left, TRight right)
		{
			// The left value is added first, so a duplicate left value throws here before either
			// dictionary changes.
			_leftToRight.Add(left, right);
			_rightToLeft.Add(right, left);
		}

		public void Add(KeyValuePair<TLeft, TRight> pair)
		{
			Add(pair.Key, pair.Value);
		}

		public bool ContainsLeft(TLeft left) { return _leftToRight.ContainsKey(left); }
		public bool ContainsRight(TRight right) { return _rightToLeft.ContainsKey(right); }

		public bool TryGetLeft(TRight right, out TLeft left) { return _rightToLeft.TryGetValue(right, out left); }

		/// <summary>
		/// Pairs come in the left-to-right dictionary's own order.
		/// </summary>
		public IEnumerator<KeyValuePair<TLeft, TRight>> GetEnumerator() { return _leftToRight.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

using System.Collections.Generic;

namespace JalriNor.DotNet {
	public static class DictionaryExt {
		/// <summary>
		/// The value of the key; asserts (ZDebug.Assert) that the key is present.
		/// </summary>
		public static TValue GetValueWithAssert<TKey, TValue>( this IDictionary<TKey, TValue> dict, TKey key ) {
			TValue value;
			bool hasValue = dict.TryGetValue( key, out value );
			ZDebug.Assert( hasValue, "Dictionary has no key {0}", key );
			return value;
		}
	}
}

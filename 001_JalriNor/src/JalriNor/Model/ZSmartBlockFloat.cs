using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JalriNor.Model {
	/// <summary>
	/// A list of smart floats named by keys.
	/// </summary>
	[Serializable]
	public class ZSmartBlockFloat {
		[Serializable]
		public class Entry {
			public string key;
			public ZSmartFloat factor = new ZSmartFloat( 0f );
		}
		
		[SerializeField]
		private List< Entry > _entries = new List< Entry >();
		
		public IEnumerable< Entry > entries {
			get { return _entries; }
		}
		
		public Entry GetEntry( int index ) {
			return _entries[ index ];
		}
		
		public Entry GetEntry( string key ) {
			return _entries.First( x => x.key == key );
		}
		
		/// <summary>
		/// Replaces the entries with one entry per key, in the keys' order, each with a base value
		/// of 0.
		/// </summary>
		public void RecreateEntries( IEnumerable< string > keys ) {
			_entries = keys.Select( x => new Entry { key = x } ).ToList();
		}
		
		/// <summary>
		/// Key to current value.
		/// </summary>
		public Dictionary< string, float > ToDictionary() {
			return _entries.ToDictionary( x => x.key, x => x.factor.value );
		}
	}
}

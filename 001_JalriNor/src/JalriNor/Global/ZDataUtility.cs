using System.Collections.Generic;
using JalriNor.Data;

namespace JalriNor.Global {
	/// <summary>
	/// The game data tables: one JSON text asset in Resources per data key (TalmeTro.ZDataKey.data*), loaded once.
	/// </summary>
	public static class ZDataUtility {
		private static Dictionary<string, ZSection> _sections = new Dictionary<string, ZSection>();

		public static ZSection GetData( string dataKey ) {
			ZSection section;
			if ( !_sections.TryGetValue( dataKey, out section ) ) {
				section = ZSection.LoadFromResources( dataKey );
				_sections[dataKey] = section;
			}
			return section;
		}

		public static T GetValue<T>( string dataKey, string key, params string[] path ) {
			return GetData( dataKey ).GetValue<T>( key, path );
		}

		public static T TryGetValue<T>( string dataKey, T defaultValue, string key, params string[] path ) {
			return GetData( dataKey ).TryGetValue<T>( defaultValue, key, path );
		}
	}
}

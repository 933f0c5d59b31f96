using System.Collections.Generic;
using JalriNor.Data;
using JalriNor.Skeleton;
using UnityEngine;

namespace JalriNor.Global {
	public class ZDataManager : ZScriptGlob<ZDataManager> {
		private ZDataManagerCore _core;

		public ZDataManagerCore core { get { return _core; } }

		protected override void DoLoad() {
			_core = new ZDataManagerCore();
		}
	}

	public class ZDataManagerCore {
		/// <summary>
		/// The JSON text asset at the Resources path: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;.
		/// </summary>
		public Dictionary<string, object> GetJson( string path ) {
			TextAsset textAsset = (TextAsset)Resources.Load( path, typeof( TextAsset ) );
			return (Dictionary<string, object>)ZJson.Parse( textAsset.text );
		}
	}
}

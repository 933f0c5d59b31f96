/*
 * Adds to the egoist singleton the Load/PostLoad flag pattern of ZGlob and a factory that builds
 * the component on a new child GameObject named from its type.
 */
using System;

using JalriNor.DotNet;

namespace JalriNor.Skeleton {
	using UnityEngine;
	using Obj = UnityEngine.Object;

	public class ZScriptGlob<TClass> : ZScriptEgoist< TClass >, ZIGlob where TClass : ZScriptGlob< TClass > {
		private bool _isLoaded;
		private bool _isPostLoaded;
		
		protected virtual void DoLoad() {}
		protected virtual void DoPostLoad() {}
		
		protected virtual string GetGoName() {
			// Drops the type name's first five characters before ToUnderscoreDelimitted; a shorter
			// name makes Substring throw ArgumentOutOfRangeException.
			string name = this.GetType().Name.Substring( 5 ).ToUnderscoreDelimitted();
			return name;
		}
		
		public static ZIGlob CreateInstance( Transform parentTransform ) {
			GameObject go = new GameObject();
			go.transform.parent = parentTransform;
			// AddComponent runs Awake at once, before the name is set; if a shared instance
			// already exists, this object is scheduled for destruction and is not the shared one.
			TClass pm = go.AddComponent< TClass >();
			
			string goName = pm.GetGoName();
			go.name = goName;
			
			return pm;
		}

		#region ZIGlob
		
		public bool isLoaded {
			get { bool b = true; return _isLoaded == b; }
		}
		
		public bool isPostLoaded {
			get { bool b = true; return _isPostLoaded == b; }
		}
		
		public void Load() {
			_isLoaded = true;
			DoLoad();
		}
		
		public void PostLoad() {
			_isPostLoaded = true;
			DoPostLoad();
		}

		#endregion
	}
}

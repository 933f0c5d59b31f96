using UnityEngine;

namespace JalriNor.Global.Dhud {
	/// <summary>
	/// A part of the OnGUI Dhud: on Start it adds its menus and items through menuBuilder.
	/// </summary>
	public abstract class ZDhudModule : MonoBehaviour {
		protected ZDhudMenuBuilder menuBuilder {
			get { return ZDhudMenuBuilder.sharedInstance; }
		}
		
		void Start() {
			DoSetup();
		}
		
		// The password key opens the Dhud, as the NGUI Dhud's password listener does.
		void Update() {
			if ( Input.GetKeyDown( JalriNorDhudConst.kbBtnPassword ) ) {
				menuBuilder.ShowDhud();
			}
		}
		
		protected virtual void DoSetup() {
		}
	}
}

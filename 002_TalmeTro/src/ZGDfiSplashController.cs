/*
 * Shows a full-screen series of splash textures, each for its set number of seconds, then begins
 * the request for the login menu screen.
 */
#region Using Directives

using System.Collections;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

#endregion

class ZGDfiSplashController : MonoBehaviour 
{
	public int[] splashDelay;
	public string[] splashPrefix;
	public string[] splashDefault;

	private int _current;
	private GUITexture _splashTexture;

	void Awake()
	{
		_splashTexture = GetComponent<GUITexture>();
		_splashTexture.pixelInset = new Rect( 0f, 0f, Screen.width, Screen.height );
		_splashTexture.texture = GetTexture( _current );
		
		StartCoroutine( CoSplashShow() );
	}

	private IEnumerator CoSplashShow()
	{
		// splashPrefix and splashDefault need at least as many entries as splashDelay; an empty
		// splashDelay goes straight to the request.
		while( _current < splashDelay.Length )
		{
			_splashTexture.texture = GetTexture( _current );
			yield return new WaitForSeconds( splashDelay[_current] );
			_current++;
		}
		
		ZIJob job = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestMenuLoginScreen();
		job.Begin();
	}
	
	private Texture GetTexture( int currentSplash )
	{
		// First tries a texture named for the screen size, e.g. prefix "splash_" at 1280x720 gives
		// "splash_1280x720", then the prefix plus the default entry; returns null if neither
		// loads.
		string texName = string.Format( "{0}{1}x{2}", splashPrefix[currentSplash], Screen.width, Screen.height );
		Texture tex = Resources.Load( texName ) as Texture;

		if( tex == null )
		{
			texName = string.Format( "{0}{1}", splashPrefix[currentSplash], splashDefault[currentSplash] );
			tex = Resources.Load( texName ) as Texture;
		}

		return tex;
	}
}

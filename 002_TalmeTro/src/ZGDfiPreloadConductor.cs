/*
 * Shows an activity indicator on the Preload layer while a preload scene is up.
 * DestroyPreloadScene removes the indicator, each listed object and this GameObject.
 */
#region Using Directives

using UnityEngine;
using JalriNor.Unity3d;
using Logger = UnityEngine.Debug;

#endregion

class ZGDfiPreloadConductor : MonoBehaviour
{
	public GameObject[] objectsToDestroy;

	[SerializeField]
	private ZGDfiActivityIndicatorView _activitiIndicator;
	
	private ZGDfiActivityIndicatorHint _activitiHint;
	
	private bool _isPreloadSceneDestroyed;
	
	void Start()
	{
		// Any indicator set in the inspector is replaced here by a newly created one.
		_activitiIndicator = ZGDfiActivityIndicatorView.Create();
		_activitiIndicator.gameObject.SetLayerRecursively( LayerMask.NameToLayer( "Preload" ) );
		_activitiIndicator.Show( true );
		
		_activitiHint = ZGDfiActivityIndicatorHint.Find();
	}
	
	public void ShowHint( bool show )
	{
		_activitiHint.ShowHint( show );
	}
	
	/// <summary>
	/// Hides the indicator before destroying it; Unity's Destroy takes effect at the end of the
	/// frame.
	/// </summary>
	public void DestroyPreloadScene()
	{
		_isPreloadSceneDestroyed = true;
		
		_activitiIndicator.Show( false );
		Destroy( _activitiIndicator.gameObject );
		_activitiIndicator = null;
		
		if( objectsToDestroy != null )
		{
			foreach( var go in objectsToDestroy )
			{
				Destroy( go );
			}
		}
		
		if( gameObject != null )
		{
			Destroy( gameObject );
		}
	}
}

/*
 * Gathers renderers once in Awake, from the renderers list and from every renderer under each
 * listed GameObject, then enables or disables all of them when OnShow or OnHide gets a string
 * equal to context; other strings are ignored.
 */
using System.Collections.Generic;
using UnityEngine;


class JalriNorAnimationEventShowHide : MonoBehaviour
{
	public Renderer[] renderers;
	public GameObject[] gameObjects;
	public string context;
	
	List<Renderer> _renderers = new List<Renderer>();
	
	void Awake()
	{
		foreach( Renderer x in renderers )
		{
			_renderers.Add(x);
		}
		foreach( GameObject go in gameObjects )
		{
			AddRenderersFromHierarcy(go.transform, _renderers);
		}
	}
	
	void OnShow( string param )
	{
		if( param != context )
			return;
		
		SetRenderersEnabled( _renderers, true );
	}
	
	void OnHide( string param )
	{
		if( param != context )
			return;
		
		SetRenderersEnabled( _renderers, false );
	}
	
	void SetRenderersEnabled( IEnumerable<Renderer> listRenderers, bool isEnabled )
	{
		foreach( Renderer x in listRenderers )
			x.enabled = isEnabled;
	}

	/// <summary>
	/// Recurses depth-first; a renderer also in the renderers list is added twice, which only sets
	/// enabled twice.
	/// </summary>
	void AddRenderersFromHierarcy( Transform tr, List<Renderer> list )
	{
		Renderer r = tr.renderer;
		if( r != null )
		{
			list.Add(r);
		}
		if( tr.childCount > 0 )
		{
			foreach( Transform ch in tr )
				AddRenderersFromHierarcy(ch, list);
		}
	}
}

/*
 * Relays an input change to onInputChanged, which starts as an empty delegate.
 */
using UnityEngine;
using System;

public class ZGDfiUiInputChanged : MonoBehaviour
{
	public Action<UIInput> onInputChanged = delegate{};
	
	void OnInputChanged( UIInput input )
	{
		onInputChanged( input );
	}
}

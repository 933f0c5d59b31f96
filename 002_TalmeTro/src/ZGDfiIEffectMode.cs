/*
 * Starts with Play, is ticked by Update and is asked to end with TryStop.
 */
using UnityEngine;

public interface ZGDfiIEffectMode
{
	void Play();
	void TryStop();
	void Update();
}

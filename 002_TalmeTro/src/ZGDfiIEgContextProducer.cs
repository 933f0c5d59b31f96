/*
 * A single method that computes and returns a ZGDfiEgContext on demand.
 */
using UnityEngine;

public interface ZGDfiIEgContextProducer
{
	// METHODS
	ZGDfiEgContext ComputeEgContext();
}

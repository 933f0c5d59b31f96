/*
 * Declares a prioritized hook that maps incoming damage and its source object to a new damage
 * value.
 */
using UnityEngine;

namespace JalriNor.Logic
{
	public interface ZIHealthDelegate
	{
		int healthDelegatePriority { get; }
		
		float HealthTransformDamage( 
		 float damage, GameObject source);
	}
}

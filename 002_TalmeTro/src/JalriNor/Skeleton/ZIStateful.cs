using UnityEngine;

namespace JalriNor.Skeleton
{
	/// <summary>
	/// State-dependent, works with ZGStateMachineBase to produce state-dependent behavior
	/// </summary>
	/// <typeparam name="TEnum">State type enum.</typeparam>
	public interface ZIStateful<TEnum> where TEnum : System.IComparable
	{
		/// <summary>
		/// Switches to state with specified type
		/// </summary>
		/// <param name="stateType">State type.</param>
		void SwitchToState(TEnum stateType);
	}
}

using System;

namespace JalriNor.Skeleton
{
	/// <summary>
	/// Represents an object which can switch between the states.
	/// </summary>
	public interface ZIStateful<TEnum> where TEnum:IComparable
	{
		/// <summary>
		/// Switches to state.
		/// </summary>
		/// <param name="stateType">State type.</param>
		void SwitchToState(TEnum stateType);
	}
}

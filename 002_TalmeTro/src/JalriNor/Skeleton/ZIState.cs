using UnityEngine;

namespace JalriNor.Skeleton
{
	/// <summary>
	/// Interface that represents the state.
	/// 
	/// Inspired by http://en.wikipedia.org/wiki/State_pattern
	/// </summary>
	/// <typeparam name="TEnum">State type enum.</typeparam>
	public interface ZIState<TEnum>
	{
		/// <summary>
		/// Gets the type of the state.
		/// </summary>
		/// <value>The type of the state.</value>
		TEnum type { get; }
		/// <summary>
		/// Gets a value indicating whether the state already begun
		/// </summary>
		/// <value><c>true</c> if state is begun; otherwise, <c>false</c>.</value>
		bool isBegun { get; }
		/// <summary>
		/// Begin this instance.
		/// </summary>
		void Begin();
		/// <summary>
		/// Ends this instance.
		/// </summary>
		void End();
		/// <summary>
		/// Raises the update event using Mono update routine
		/// </summary>
		void Update();
	}

	/// <summary>
	/// Interface that represents the state.
	/// 
	/// Inspired by http://en.wikipedia.org/wiki/State_pattern
	/// </summary>
	/// <typeparam name="TEnum">State type enum.</typeparam>
	/// <typeparam name="TOwner">Owner class.</typeparam>
	public interface ZIState<TEnum, TOwner> : ZIState<TEnum> where TEnum : System.IComparable
	{
		/// <summary>
		/// Gets the state instance owner.
		/// </summary>
		TOwner owner { get; }
	}
}

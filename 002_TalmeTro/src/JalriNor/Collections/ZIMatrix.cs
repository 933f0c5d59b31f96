using JalriNor.Model;
using System.Collections.Generic;

namespace JalriNor.Collections
{
	/// <summary>
	/// 
	/// Interface that represents the read-only matrix that contains item templates 
	/// defined on the list of non-negative natural numbers, N 
	/// 
	/// </summary>
	public interface ZIMatrix<TItem> : IEnumerable<TItem>
	{
		/// <summary>
		/// 
		/// Gets the X size of this matrix.
		/// 
		/// </summary>
		int dimX { get; }

		/// <summary>
		/// 
		/// Gets the Y size of this matrix.
		/// 
		/// </summary>
		int dimY { get; }

		/// <summary>
		/// 
		/// Gets the item at the given x-y index.
		/// 
		/// </summary>
		TItem this[int x, int y] { get; }

		/// <summary>
		/// 
		/// Gets the item at the given index.
		/// 
		/// </summary>
		TItem this[ZIndex index] { get; }

		/// <summary>
		/// 
		/// Determines whether the matrix contains the item at given index.
		/// 
		/// </summary>
		bool ContainsIndex(int x, int y);

		/// <summary>
		/// 
		/// Determines whether the matrix contains the item at given index.
		/// 
		/// </summary>
		bool ContainsIndex(ZIndex index);

		/// <summary>
		/// 
		/// Gets the index enumertor for this instance
		/// 
		/// </summary>
		IEnumerator<ZIndex> GetIndexEnumertor();
	}
}

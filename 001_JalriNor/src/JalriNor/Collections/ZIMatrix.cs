/*
 * Read-only two-dimensional grid read either by x and y or by a ZIndex, with index checks and
 * enumeration of both items and indices.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor.Model;

namespace JalriNor.Collections
{
	/// <summary>
	/// Readonly matrix.
	/// </summary>
	public interface ZIMatrix<TItem>:IEnumerable<TItem>
	{
		int dimX { get; }
		int dimY { get; }
		
		TItem this[int x, int y] { get; }
		TItem this[ZIndex index] { get; }
		
		bool ContainsIndex(int x, int y);
		bool ContainsIndex(ZIndex index);
		
		IEnumerator<ZIndex> GetIndexEnumertor();
	}
}

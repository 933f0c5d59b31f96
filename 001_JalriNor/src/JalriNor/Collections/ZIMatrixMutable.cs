/*
 * Adds setters to both ZIMatrix indexers, hiding the read-only ones with new.
 */
using JalriNor.Model;

namespace JalriNor.Collections
{
	/// <summary>
	/// Mutable matrix.
	/// </summary>
	public interface ZIMatrixMutable<TItem>:ZIMatrix<TItem>
	{
		new TItem this[int x, int y] { get; set; }
		new TItem this[ZIndex index] { get; set; }
	}
}

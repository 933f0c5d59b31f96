namespace JalriNor.Collections
{
	using JalriNor.Model;

	/// <summary>
	/// 
	/// Interface that represents the mutable matrix that contains item templates 
	/// defined on the list of non-negative natural numbers, N 
	/// 
	/// </summary>
	public interface ZIMatrixMutable<TItem> : ZIMatrix<TItem>
	{
		/// <summary>
		/// 
		/// Gets or sets the item at the given x-y index.
		/// 
		/// </summary>
		new TItem this[int x, int y] { get; set; }

		/// <summary>
		/// 
		/// Gets or sets the item at the given index.
		/// 
		/// </summary>
		new TItem this[ZIndex index] { get; set; }
	}
}

namespace JalriNor.Model
{
	/// <summary>
	/// Represents an interface for a <see cref="JalriNor.ZISmartValue"/> modifier.
	/// </summary>
	public interface ZISmartModifier<TValue>
	{
	    /// <summary>
	    /// True while the modifier is held by a value.
	    /// </summary>
	    bool isAdded { get; }
		/// <summary>
		/// The value that holds this modifier.
		/// </summary>
		ZISmartValue<TValue> holder { get; set; }
		/// <summary>
		/// Sets the order in which modifiers are applied; after a change the holder needs
		/// ReSortModifiers.
		/// </summary>
		int priority { get; set; }

        /// <summary>
        /// Try variant for when the modifier may not be held.
        /// </summary>
        void TryRemoveFromHolder();
		void RemoveFromHolder();

		/// <summary>
		/// Takes the value so far and returns the changed value, so the modifiers form a chain.
		/// </summary>
		TValue ModifyValue(TValue value);
	}
}

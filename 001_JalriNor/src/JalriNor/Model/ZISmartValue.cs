using System;

namespace JalriNor.Model
{
	/// <summary>
	/// Represents an interface for a smart value.
	/// </summary>
	public interface ZISmartValue<TValue>
	{
		/// <summary>
		/// Raised with the value and its result before the change.
		/// </summary>
		event Action<ZISmartValue<TValue>, TValue> eventValueChange;

		TValue baseValue { get; set; }
		/// <summary>
		/// baseValue passed through the modifiers in priority order.
		/// </summary>
		TValue value { get; }

		void AddModifier(ZISmartModifier<TValue> modifier);
		void RemoveModifier(ZISmartModifier<TValue> modifier);
		
		/// <summary>
		/// Call after changing a modifier's factor so that value is current.
		/// </summary>
		void RecomputeValue();
		/// <summary>
		/// Needed after a modifier's priority changes.
		/// </summary>
		void ReSortModifiers();
	}
}

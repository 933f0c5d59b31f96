namespace JalriNor.Model
{
	/// <summary>
	/// Represents an interface for a <see cref="JalriNor.ZISmartValue"/> <see cref="JalriNor.ISmartModifier"/>.
	/// </summary>
	public interface ZISmartFloatModifier:ZISmartModifier<float>
	{
		/// <summary>
		/// The amount applied; how it is used depends on modifierType.
		/// </summary>
		float factor { get; set; }
		ZSmartFloat.ModifierType modifierType { get; }
	}
}

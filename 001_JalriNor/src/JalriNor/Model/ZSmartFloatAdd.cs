namespace JalriNor.Model {
	/// <summary>
	/// Adds the factor to the value.
	/// </summary>
	public class ZSmartFloatAdd : ZSmartFloatModifierBase {
		public ZSmartFloatAdd( float factor ) : base( factor ) {
		}
		
		public override ZSmartFloat.ModifierType modifierType {
			get { return ZSmartFloat.ModifierType.Add; }
		}
		
		public override float ModifyValue( float value ) {
			return value + factor;
		}
	}
}

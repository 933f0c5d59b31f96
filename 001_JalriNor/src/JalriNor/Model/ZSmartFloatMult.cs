namespace JalriNor.Model {
	/// <summary>
	/// Multiplies the value by the factor.
	/// </summary>
	public class ZSmartFloatMult : ZSmartFloatModifierBase {
		public ZSmartFloatMult( float factor ) : base( factor ) {
		}
		
		public override ZSmartFloat.ModifierType modifierType {
			get { return ZSmartFloat.ModifierType.Mult; }
		}
		
		public override float ModifyValue( float value ) {
			return value * factor;
		}
	}
}

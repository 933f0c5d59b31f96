namespace JalriNor.Model {
	/// <summary>
	/// Makes a smart float follow another one: the source value passed through dstMod becomes the
	/// factor of a modifier of type modType on the attached value, renewed on each source change.
	/// </summary>
	public class ZSmartFloatDependency {
		private ZSmartFloat _src;
		private ZISmartModifier< float > _dstMod;
		private ZISmartFloatModifier _modifier;
		
		public ZSmartFloatDependency( ZSmartFloat src, ZISmartModifier< float > dstMod, ZSmartFloat.ModifierType modType ) {
			_src = src;
			_dstMod = dstMod;
			_modifier = ZSmartFloat.CreateModifier( _dstMod.ModifyValue( _src.value ), modType );
		}
		
		public void Attach( ZSmartFloat dst ) {
			dst.AddModifier( _modifier );
			_src.eventValueChange += OnSrcValueChange;
		}
		
		private void OnSrcValueChange( ZISmartValue< float > src, float prevValue ) {
			_modifier.factor = _dstMod.ModifyValue( src.value );
			_modifier.holder.RecomputeValue();
		}
	}
}

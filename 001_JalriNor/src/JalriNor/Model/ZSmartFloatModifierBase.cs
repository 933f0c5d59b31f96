/*
 * Keeps a float modifier's factor, priority and holder; subclasses give only the type and
 * ModifyValue.
 */
namespace JalriNor.Model {
	/// <summary>
	/// The holder bookkeeping shared by the float modifiers.
	/// </summary>
	public abstract class ZSmartFloatModifierBase : ZISmartFloatModifier {
		private float _factor;
		private ZISmartValue< float > _holder;
		private int _priority;
		
		protected ZSmartFloatModifierBase( float factor ) {
			_factor = factor;
		}
		
		#region ZISmartFloatModifier
		
		public float factor {
			get { return _factor; }
			// Setting it does not notify the holder; call holder.RecomputeValue afterwards, as
			// ZSmartFloatDependency does.
			set { _factor = value; }
		}
		
		public abstract ZSmartFloat.ModifierType modifierType { get; }
		
		public bool isAdded {
			get { return _holder != null; }
		}
		
		public ZISmartValue< float > holder {
			get { return _holder; }
			set { _holder = value; }
		}
		
		public int priority {
			get { return _priority; }
			// After a change while added, ZSmartFloat.ReSortModifiers restores the order.
			set { _priority = value; }
		}
		
		public void TryRemoveFromHolder() {
			if ( isAdded ) {
				RemoveFromHolder();
			}
		}
		
		public void RemoveFromHolder() {
			// Throws when not added; TryRemoveFromHolder checks first.
			_holder.RemoveModifier( this );
		}
		
		public abstract float ModifyValue( float value );
		
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace JalriNor.Model {
	/// <summary>
	/// A float whose value is the base value passed through its modifiers in priority order.
	/// </summary>
	[Serializable]
	public class ZSmartFloat : ZISmartValue< float > {
		public enum ModifierType {
			Add,
			Mult
		}
		
		[SerializeField]
		private float _baseValue;
		[NonSerialized]
		private List< ZISmartModifier< float > > _modifiers = new List< ZISmartModifier< float > >();
		[NonSerialized]
		private float _lastValue;
		
		public event Action< ZISmartValue< float >, float > eventValueChange;
		
		/// <summary>
		/// For the serializer.
		/// </summary>
		public ZSmartFloat() {
		}
		
		public ZSmartFloat( float baseValue ) {
			_baseValue = baseValue;
		}
		
		#region ZISmartValue<float>
		
		public float baseValue {
			get { return _baseValue; }
			set {
				float prevValue = this.value;
				_baseValue = value;
				RecomputeValue( prevValue );
			}
		}
		
		public float value {
			get {
				float result = _baseValue;
				foreach ( var modifier in _modifiers ) {
					result = modifier.ModifyValue( result );
				}
				return result;
			}
		}
		
		public void AddModifier( ZISmartModifier< float > modifier ) {
			float prevValue = value;
			modifier.holder = this;
			_modifiers.Add( modifier );
			_modifiers = _modifiers.OrderBy( x => x.priority ).ToList();
			RecomputeValue( prevValue );
		}
		
		public void RemoveModifier( ZISmartModifier< float > modifier ) {
			float prevValue = value;
			_modifiers.Remove( modifier );
			modifier.holder = null;
			RecomputeValue( prevValue );
		}
		
		/// <summary>
		/// The value is computed on each read, so this only tells the listeners the value before the
		/// change: after a modifier's factor changed, the value they were last told.
		/// </summary>
		public void RecomputeValue() {
			RecomputeValue( _lastValue );
		}
		
		private void RecomputeValue( float prevValue ) {
			_lastValue = value;
			if ( eventValueChange != null ) {
				eventValueChange( this, prevValue );
			}
		}
		
		/// <summary>
		/// A stable sort: modifiers of equal priority keep the order they were added in.
		/// </summary>
		public void ReSortModifiers() {
			_modifiers = _modifiers.OrderBy( x => x.priority ).ToList();
			RecomputeValue();
		}
		
		#endregion
		
		public static ZISmartFloatModifier CreateModifier( float factor, ModifierType modifierType ) {
			ZISmartFloatModifier modifier = null;
			switch ( modifierType ) {
			case ModifierType.Add:
				modifier = new ZSmartFloatAdd( factor );
				break;
			case ModifierType.Mult:
				modifier = new ZSmartFloatMult( factor );
				break;
			}
			return modifier;
		}
		
		/// <summary>
		/// Reads "+0.5" or "-2" as an add modifier and "*1.5" as a mult modifier; anything else
		/// gives null.
		/// </summary>
		public static ZISmartFloatModifier TryCreateModifier( string text ) {
			ZISmartFloatModifier modifier = null;
			float factor;
			if ( text.Length > 1 ) {
				if ( text[ 0 ] == '*' ) {
					if ( float.TryParse( text.Substring( 1 ), NumberStyles.Float, CultureInfo.InvariantCulture, out factor ) ) {
						modifier = new ZSmartFloatMult( factor );
					}
				} else if ( text[ 0 ] == '+' || text[ 0 ] == '-' ) {
					if ( float.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out factor ) ) {
						modifier = new ZSmartFloatAdd( factor );
					}
				}
			}
			return modifier;
		}
	}
}

/*
 * Enum-keyed state machine: subclasses register states with AddState, where the same key replaces
 * the earlier state, then call SetupInitialState before SwitchToState or End, since the current
 * key starts as default(TEnum). Switching ends the current state before beginning the next, even
 * when both are the same.
 */
using System;
using System.Collections.Generic;

namespace JalriNor.Skeleton {
	public class ZStateful< TEnum > : ZIStateful< TEnum >, FF.Utility.ZIStatefulOld< TEnum > where TEnum : IComparable {
		private IDictionary< TEnum, ZIState< TEnum > > _dictStates = new Dictionary< TEnum, ZIState< TEnum > >();
		private TEnum _curStateType = default( TEnum );
		
		#region ZIStateful<TEnum>
		
		public TEnum curStateType {
			get { return _curStateType; }
		}
		
		protected ZIState< TEnum > curState {
			get {
				ZIState< TEnum > cur = null;
				// Null once the current state has ended, so a second End without a Begin throws
				// NullReferenceException; unregistered keys throw KeyNotFoundException.
				if ( GetState( _curStateType ).isBegun ) {
					cur = GetState( _curStateType );
				}
				return cur;
			}
		}
		
		public void End() {
			curState.End();
		}
		
		protected void AddState( ZIState< TEnum > state ) {
			_dictStates[ state.type ] = state;
		}
		
		protected ZIState< TEnum > GetState( TEnum stateType ) {
			return _dictStates[ stateType ];
		}
		
		protected void SetupInitialState( TEnum stateType ) {
			_curStateType = stateType;
			GetState( _curStateType ).Begin();
		}
		
		public virtual void SwitchToState( TEnum stateType ) {
			_dictStates[ _curStateType ].End();
			_curStateType = stateType;
			_dictStates[ _curStateType ].Begin();
		}

		#endregion
	}
}

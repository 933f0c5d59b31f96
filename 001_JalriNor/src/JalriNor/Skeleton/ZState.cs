/*
 * One enum-keyed state tied to an owner. Begin and End set isBegun before calling their hook, so
 * the hook sees the new value; Update only forwards to DoUpdate, and repeated Begin or End calls
 * are not blocked.
 */
using System;

namespace JalriNor.Skeleton {
	public class ZState<TEnum, TOwner> : ZIState< TEnum, TOwner >, FF.Utility.ZIStateOld< TEnum, TOwner > where TEnum : IComparable {
		private TEnum _type;
		private TOwner _owner;
		private bool _isBegun;


		public ZState( TEnum type, TOwner owner ) {
			_type	= type;
			_owner	= owner;
		}

		#region ZIState<TEnum, TOwner>
		
		public TEnum type {
			get { return _type; }
		}
		
		public TOwner owner {
			get { return _owner; }
		}
		
		public bool isBegun {
			get { return _isBegun; }
		}
		
		public virtual void Begin() {
			_isBegun = true;
			DoBegin();
		}
		
		public virtual void End() {
			_isBegun = false;
			DoEnd();
		}
		
		public virtual void Update() {
			DoUpdate();
		}

		#endregion
		
		protected virtual void DoBegin() {}
		protected virtual void DoEnd() {}
		protected virtual void DoUpdate() {}
	}
}

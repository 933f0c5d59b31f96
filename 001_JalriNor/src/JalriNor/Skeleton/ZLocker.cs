/*
 * Two lock policies behind one abstract API: ZLockerSemaphore counts nested locks and runs
 * callbacks only on the first Lock and the last Unlock, while ZLockerTrigger keeps one flag and
 * runs the callback on every call.
 */
using System;

namespace JalriNor.Skeleton {
	public abstract class ZLocker {
		public abstract bool isLocked { get; }

		public abstract void Lock( Action funcDoLock );
		public abstract void Unlock( Action funcDoUnlock );
	}
	
	[Serializable]
	public class ZLockerSemaphore : ZLocker {
		private int _lockCount;

		#region ZLocker
		
		public override bool isLocked {
			get { return _lockCount > 0; }
		}
		
		public override void Lock( Action funcDoLock ) {
			// An Unlock with no matching Lock pushes the count below zero, and the next Lock then
			// skips its callback.
			if ( _lockCount == 0 && funcDoLock != null ) { 
				funcDoLock(); 
			}
			_lockCount++;
		}
		
		public override void Unlock( Action funcDoUnlock ) {
			_lockCount--;
			if ( _lockCount == 0 && funcDoUnlock != null ) { 
				funcDoUnlock(); 
			}			
		}
		
		#endregion
	}
	
	[Serializable]
	public class ZLockerTrigger : ZLocker {
		private bool _isLocked;
		
		#region ZLocker
		
		public override bool isLocked {
			get { return _isLocked; }
		}
		
		public override void Lock( Action funcDoLock ) {
			_isLocked = true;
			
			if ( funcDoLock != null ) { 
				funcDoLock(); 
			}
		}
		
		public override void Unlock( Action funceDoUnlock ) {
			_isLocked = false;
			
			if ( funceDoUnlock != null ) { 
				funceDoUnlock(); 
			}
		}

		#endregion
	}
}

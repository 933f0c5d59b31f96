/*
 * The same two patterns without a base class: ZMateBegin flips a flag and runs the callback on
 * every Begin or End, while ZMateRetain reference-counts, running funcDoRetain only when the count
 * leaves zero and funcDoRelease only when it returns to zero.
 */
using System;

namespace JalriNor.Skeleton {
	public class ZMateBegin {
		private bool _isBegun;
		
		public bool isBegun {
			get { return _isBegun; }
		}
		
		public void Begin( Action funcDoBegin ) {
			_isBegun = true;
			
			if ( funcDoBegin != null ) { 
				funcDoBegin(); 
			}
		}
		
		public void End( Action funcDoEnd ) {
			_isBegun = false;
			
			if ( funcDoEnd != null ) { 
				funcDoEnd(); 
			}
		}
	}
	
	public class ZMateRetain {
		private int _retainCount;
		
		public int retainCount {
			get { return _retainCount; }
		}
		
		public bool isRetained {
			get { return _retainCount > 0; }
		}
		
		public void Retain( Action funcDoRetain ) {
			if ( _retainCount == 0 && funcDoRetain != null ) { 
				funcDoRetain(); 
			}
			_retainCount++;
		}
		
		public void Release( Action funcDoRelease ) {
			_retainCount--;
			if ( _retainCount == 0 && funcDoRelease != null ) { 
				funcDoRelease(); 
			}			
		}
	}

}

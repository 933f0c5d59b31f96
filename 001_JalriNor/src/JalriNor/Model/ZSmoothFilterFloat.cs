namespace JalriNor.Model {
	/// <summary>
	/// Smooths a sampled value over a time window: each sample moves the value by the share of the
	/// window that its time step covers. The first sample is taken as it is.
	/// </summary>
	public class ZSmoothFilterFloat {
		private float _window;
		private float _smoothedValue;
		private bool _hasValue;

		public ZSmoothFilterFloat( float window ) {
			_window = window;
		}

		public float smoothedValue {
			get { return _smoothedValue; }
		}

		public void Add( float dt, float value ) {
			if ( _hasValue ) {
				float share = ( _window > 0 ) ? System.Math.Min( 1, dt / _window ) : 1;
				_smoothedValue += ( value - _smoothedValue ) * share;
			}
			else {
				_smoothedValue = value;
				_hasValue = true;
			}
		}
	}
}

/*
 * Plain value pairs of endpoints, p0 and p1, for a 2D and a 3D segment, with no behaviour of their
 * own.
 */
using UnityEngine;

namespace JalriNor.Model {
	public struct ZSegment2d {
		public Vector2 p0;
		public Vector2 p1;
		
		public ZSegment2d( Vector2 p0, Vector2 p1 ) {
			this.p0 = p0;
			this.p1 = p1;
		}
	}
	
	public struct ZSegment3d {
		public Vector3 p0;
		public Vector3 p1;
		
		public ZSegment3d( Vector3 p0, Vector3 p1 ) {
			this.p0 = p0;
			this.p1 = p1;
		}
	}
}

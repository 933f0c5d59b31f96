namespace JalriNor.Model {
	public static class ZDirExt {
		public static ZDirQuad Opposite( this ZDirQuad dir ) {
			switch ( dir ) {
				case ZDirQuad.Up: return ZDirQuad.Down;
				case ZDirQuad.Down: return ZDirQuad.Up;
				case ZDirQuad.Left: return ZDirQuad.Right;
				default: return ZDirQuad.Left;
			}
		}

		public static ZDirHoriz Opposite( this ZDirHoriz dir ) {
			return dir == ZDirHoriz.Left ? ZDirHoriz.Right : ZDirHoriz.Left;
		}

		/// <summary>
		/// +1 forward, -1 backward.
		/// </summary>
		public static int ToIndexOffset( this ZDirWay dir ) {
			return dir == ZDirWay.Forward ? 1 : -1;
		}

		/// <summary>
		/// Whether b lies from a in the direction (or is a).
		/// </summary>
		public static bool AreOrdered( this ZDirWay dir, int a, int b ) {
			return dir == ZDirWay.Forward ? a <= b : a >= b;
		}
	}
}

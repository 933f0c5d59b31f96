namespace JalriNor.Model {
	/// <summary>
	/// A 2D index (column x, row y).
	/// </summary>
	public struct ZIndex {
		public readonly int x;
		public readonly int y;

		public ZIndex( int x, int y ) {
			this.x = x;
			this.y = y;
		}
	}
}

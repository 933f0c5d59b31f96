/*
 * Immutable column and row pair with value equality on both coordinates; ToString writes the row
 * digits directly followed by the column digits.
 */
using UnityEngine;

internal class IndexPath {
	private readonly int _column;
	private readonly int _row;

	internal IndexPath(int column, int row) {
		_column = column;
		_row = row;
	}

	public override bool Equals(object obj) {
		// Requires an exact type match, so an instance of a derived class never equals a plain
		// IndexPath.
		if(obj == null || GetType() != obj.GetType()) {
			return false;
		}

		IndexPath other = (IndexPath)obj;
		return column == other.column && row == other.row;
	}
	
	public override int GetHashCode()
	{
		return row << 16 + column;
	}
	
	public int row { get { return _row;} }
	
	public int column { get { return _column;} }
	
	public override string ToString() {
		return string.Format("{0}{1}", row, column);
	}
}

using UnityEngine;


using JalriNor.Model;

/// <summary>
/// Places every child cell into one outer group and shifts their positions by the inner index along
/// the mode axis.
/// </summary>
class ZGDfiUiGamepadGroupCell : MonoBehaviour
{
	public enum Mode
	{
		Horizontal,
		Vertical,
	}

	// ++++++++++++++++++++++++++++++++++++++++
	// Fields
	// ++++++++++++++++++++++++++++++++++++++++

	[SerializeField]
	int _innerGroupIndex;
	[SerializeField]
	int _outerGroupIndex;

	[SerializeField]
	Mode _mode = Mode.Horizontal;

	// ++++++++++++++++++++++++++++++++++++++++
	// Public Methods
	// ++++++++++++++++++++++++++++++++++++++++

	// Setup like this means
	// every member of the group is a single cell,
	// thus their inner indexes being the same.
	public void Setup(int outerGroupIndex, int innerGroupIndex)
	{
		_outerGroupIndex = outerGroupIndex;
		_innerGroupIndex = innerGroupIndex;

		ZGDfiUiGamepadCellBase[] cells = GetComponentsInChildren<ZGDfiUiGamepadCellBase>();

		foreach (var cell in cells)
		{
			cell.gamepadGroupIndex = _outerGroupIndex;

			switch (_mode)
			{
			case Mode.Horizontal:
				// The index is added, not assigned, so calling Setup twice shifts a cell twice;
				// for example, x=1 with index 2 gives 3, then 5.
				cell.gamepadCellPos.x += _innerGroupIndex;
				break;
			case Mode.Vertical:
				cell.gamepadCellPos.y += _innerGroupIndex;
				break;
			}
		}
	}
}

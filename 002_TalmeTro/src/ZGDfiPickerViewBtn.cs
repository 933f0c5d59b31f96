/*
 * Button whose type is Prev or Next; the picker scrolls one cell per click.
 */
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

class ZGDfiPickerViewBtn : ZGDfiButtonT < ZGDfiPickerViewBtn.TypeBtn > {

	public enum TypeBtn {
		Prev,
		Next
	}

}

using UnityEngine;

namespace NorroRel
{
	/// <summary>
	/// Builds NGUI widgets in code.
	/// </summary>
	public static class ZUiUtility
	{
		/// <summary>
		/// Adds a label as a child of parent. NGUI sizes a label's glyphs by its scale, so the font
		/// size becomes the scale.
		/// </summary>
		public static UILabel CreateLabel(GameObject parent, string text, UIFont font, float fontSize)
		{
			UILabel label = NGUITools.AddWidget<UILabel>(parent);
			label.font = font;
			label.text = text;
			label.transform.localScale = new Vector3(fontSize, fontSize, 1f);
			return label;
		}
	}
}

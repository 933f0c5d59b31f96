using UnityEngine;

namespace JalriNor.Unity3d {
	public static class UGUIStyleExt {
		/// <summary>
		/// The text without as many characters at its end as it takes to fit the width in this style.
		/// </summary>
		public static string TrimStringFromRight( this GUIStyle style, string text, int width ) {
			while ( text.Length > 0 && style.CalcSize( new GUIContent( text ) ).x > width ) {
				text = text.Substring( 0, text.Length - 1 );
			}
			return text;
		}
	}
}

// Stand-in for the Unity engine's immediate-mode GUI (not Unity): nothing is drawn; each call answers the value
// it was given. A button is pressed only when the host sets GUI.hostPressedButton to its text (for one press).
namespace UnityEngine {
	public static class GUI {
		public static string hostPressedButton;
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static void Label( Rect position, string text ) { }
		public static void Label( Rect position, string text, GUIStyle style ) { }
		public static void Box( Rect position, string text ) { }
		public static void Box( Rect position, string text, GUIStyle style ) { }
		public static bool Button( Rect position, string text ) {
			if ( hostPressedButton == null || hostPressedButton != text ) return false;
			hostPressedButton = null;
			return true;
		}
		public static bool Button( Rect position, string text, GUIStyle style ) => Button( position, text );
		public static bool Toggle( Rect position, bool value, string text ) => value;
		public static bool Toggle( Rect position, bool value, string text, GUIStyle style ) => value;
		public static string TextField( Rect position, string text ) => text;
		public static string TextField( Rect position, string text, GUIStyle style ) => text;
		public static float HorizontalSlider( Rect position, float value, float leftValue, float rightValue ) => value;
		public static float HorizontalSlider( Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb ) => value;
	}

	public class GUIStyle {
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle( GUIStyle other ) { name = other.name; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; }
		// No font is rendered: each character is taken as half the font size wide (12 px type when none is set).
		public Vector2 CalcSize( GUIContent content ) {
			int size = fontSize > 0 ? fontSize : 12;
			return new Vector2( content.text.Length * size * 0.5f, size );
		}
	}

	public class GUIContent {
		public string text;
		public GUIContent( string text ) { this.text = text ?? ""; }
	}

	public class GUISkin : Object {
		GUIStyle[] _custom = new GUIStyle[0];
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };

		// A custom style by name; a name the skin lacks gets a plain style, as the engine's fallback does.
		public GUIStyle GetStyle( string styleName ) {
			foreach ( GUIStyle s in _custom ) if ( s != null && s.name == styleName ) return s;
			foreach ( GUIStyle s in new[] { box, button, toggle, label, textField, horizontalSlider, horizontalSliderThumb } )
				if ( s.name == styleName ) return s;
			return new GUIStyle { name = styleName };
		}
	}
}

// Stand-in for NGUI (not NGUI): the widgets as plain value holders (Unity 4-era NGUI 2.x names, global namespace).
// Nothing is drawn; sizes that NGUI would measure from atlases and fonts are rough estimates.
using UnityEngine;

/// <summary>Base of the drawn widgets: colour, depth and pivot are kept, not rendered.</summary>
public abstract class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform { get { return transform; } }
	/// <summary>Size in local units before the transform's scale; a widget without content is 1 x 1.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
	/// <summary>NGUI sizes the widget to its pixels; no pixel sizes are known here, so nothing changes.</summary>
	public virtual void MakePixelPerfect() { }
}

/// <summary>A sprite: the atlas and the sprite's name.</summary>
public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

/// <summary>A text label.</summary>
public class UILabel : UIWidget {
	public UIFont font;
	public string text = "";
	public bool multiLine = true;
	public int maxLineCount;
	public int lineWidth;

	/// <summary>Estimated from the text: half a unit per character of the longest line, one unit per line.</summary>
	public override Vector2 relativeSize {
		get {
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(0.5f * longest, lines.Length);
		}
	}
}

/// <summary>Sprite atlas asset: named only.</summary>
public class UIAtlas : MonoBehaviour { }

/// <summary>Bitmap font asset: named only.</summary>
public class UIFont : MonoBehaviour { }

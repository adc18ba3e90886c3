// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UITexture, UILabel, UIPanel): they hold what scripts set; drawing is left out.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public virtual void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;

	public int depth = 0;
	public int width = 100;
	public int height = 100;
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	// Snaps the widget to whole pixels: a renderer's concern.
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	public FillDirection fillDirection = FillDirection.Radial360;
	public float fillAmount = 1f;
	public bool invert = false;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	string mText = "";

	public UIFont bitmapFont;
	public Font trueTypeFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// The bitmap font when there is one, else the dynamic font.
	public Object ambigiousFont
	{
		get { return bitmapFont != null ? (Object)bitmapFont : trueTypeFont; }
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null) bitmapFont = bf;
			else trueTypeFont = value as Font;
		}
	}

	// Hands the label's settings to the text renderer: nothing to do here.
	public void UpdateNGUIText() { }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

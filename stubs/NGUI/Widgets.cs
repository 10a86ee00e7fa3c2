// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite, UITexture and the UIFont/UIAtlas assets (outside code not available here): state only, no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public int width = 100, height = 100;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	/// <summary>
	/// Empty in this stub, unlike NGUI, whose widget rounds its local position to whole pixels
	/// here.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	UIFont mFont;
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	public string spriteName;
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}

public class UIAtlas : MonoBehaviour { }

// Stand-in for Unity's immediate-mode GUI (engine not available here): nothing is drawn, OnGUI is never called.
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class GUIContent { public string text; public GUIContent(string text) { this.text = text; } }
	public class GUIStyleState { public Color textColor; }
	public class GUISkin { public GUIStyle label = new GUIStyle(); }
	public class GUIStyle
	{
		public Font font;
		public int fontSize = 12;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; normal.textColor = other.normal.textColor; }
		/// <summary>
		/// This is a rough estimate from the text length and fontSize, while Unity measures the
		/// real glyphs of the font.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * fontSize * 0.6f, fontSize * 1.2f); }
	}
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}

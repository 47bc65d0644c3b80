// Engine stand-in (not Unity): immediate-mode GUI that records each call of the frame and answers buttons from the host's tap.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal => left + right;
		public int vertical => top + bottom;
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true;
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public float fixedWidth, fixedHeight;
		public string name = string.Empty;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			name = other.name;
		}

		static GUIStyleState Copy(GUIStyleState s) => new GUIStyleState { textColor = s.textColor, background = s.background };
		public static GUIStyle none => new GUIStyle();
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public static GUIContent none => new GUIContent();
	}

	public static class GUI
	{
		// Set by OnGUI; behaviours with lower depth get OnGUI (and the tap) first next frame.
		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;

		static void Add(string kind, Rect rect, string text, Texture image)
		{
			Runtime.records.Add(new GuiRecord { Kind = kind, Rect = rect, Text = text, Texture = ReferenceEquals(image, null) ? null : image.name, Owner = Runtime.guiOwner });
		}

		// True when this frame's tap lies in the rect and no earlier button took it.
		static bool Hit(string text, Texture image, Rect rect)
		{
			Add("button", rect, text, image);
			Vector2? tap = Runtime.tap;
			if (!enabled || !tap.HasValue || !rect.Contains(tap.Value))
			{
				return false;
			}
			Runtime.tap = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Add("texture", position, null, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Add("texture", position, null, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			Add("texture", position, null, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Add("texture", position, null, image);
		}

		public static void Label(Rect position, string text)
		{
			Add("label", position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Add("label", position, text, null);
		}

		public static void Label(Rect position, Texture image)
		{
			Add("label", position, null, image);
		}

		public static void Label(Rect position, GUIContent content)
		{
			Add("label", position, content.text, content.image);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Add("label", position, content.text, content.image);
		}

		public static void Box(Rect position, string text)
		{
			Add("box", position, text, null);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Add("box", position, text, null);
		}

		public static void Box(Rect position, Texture image)
		{
			Add("box", position, null, image);
		}

		public static bool Button(Rect position, string text) => Hit(text, null, position);
		public static bool Button(Rect position, string text, GUIStyle style) => Hit(text, null, position);
		public static bool Button(Rect position, Texture image) => Hit(null, image, position);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Hit(null, image, position);
		public static bool Button(Rect position, GUIContent content, GUIStyle style) => Hit(content.text, content.image, position);
	}
}

// Engine stand-in (not Unity): immediate-mode GUI that records each call of the frame and answers buttons from the host's tap.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperCenter,
		MiddleLeft,
		MiddleCenter,
		MiddleRight
	}

	public class Font : Object
	{
		public Font()
		{
		}
	}

	public class RectOffset
	{
		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public RectOffset padding = new RectOffset();

		public GUIStyle()
		{
		}
	}

	public enum EventType
	{
		Repaint
	}

	// The host runs OnGUI once a frame, so that one pass is the frame's repaint.
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public static class GUI
	{
		// Set by OnGUI; behaviours with lower depth get OnGUI (and the tap) first next frame.
		public static int depth;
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

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Add("label", position, text, null);
		}

		public static bool Button(Rect position, string text) => Hit(text, null, position);
		public static bool Button(Rect position, string text, GUIStyle style) => Hit(text, null, position);
	}
}

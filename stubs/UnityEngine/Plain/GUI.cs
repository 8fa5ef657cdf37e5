// Stand-in for Unity's immediate-mode GUI (engine not rebuilt): styles keep their values; nothing is drawn and no button is ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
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

	public enum TextClipping
	{
		Overflow,
		Clip
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public TextClipping clipping;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s))
			{
				styles[styleName] = s = new GUIStyle { name = styleName };
			}
			return s;
		}
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			// The value comes back unchanged; in Unity it moves as the user drags the bar.
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			return value;
		}
	}
}

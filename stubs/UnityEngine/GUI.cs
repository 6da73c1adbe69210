// A plain stand-in for the Unity engine's immediate-mode GUI, not the engine: it draws text lines
// that the host reads, and takes a click and typed text from the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString() => $"({x:0},{y:0} {width:0}x{height:0})";
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; }

		/// <summary>A plain size: half the font size a character, one and a half a line.</summary>
		public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * fontSize * 0.5f, fontSize * 1.5f);
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle(), textField = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		/// <summary>What was drawn, one line each; the host reads and clears it each frame.</summary>
		public static readonly List<string> lines = new List<string>();
		/// <summary>A click from the host, taken by the first Button whose rect holds it.</summary>
		public static Vector2? click;
		/// <summary>Text typed by the host, which a TextField returns in place of its content.</summary>
		public static string typed;

		public static void Label(Rect position, string text, GUIStyle style) => lines.Add("label " + position + " " + text);

		public static void DrawTexture(Rect position, Texture2D image) => lines.Add("image " + position + " " + image.name);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			lines.Add("button " + position + " " + text);
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static string TextField(Rect position, string text)
		{
			text = typed ?? text;
			lines.Add("field " + position + " " + text);
			return text;
		}
	}

	/// <summary>The labels between BeginHorizontal and EndHorizontal make one line, cells joined by " | ".</summary>
	public static class GUILayout
	{
		private static List<string> row;

		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal() => row = new List<string>();

		public static void EndHorizontal()
		{
			GUI.lines.Add("row " + string.Join(" | ", row));
			row = null;
		}

		public static void Label(string text, GUIStyle style) => row.Add(text);
	}
}

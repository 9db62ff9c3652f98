// Stand-in for Unity's immediate-mode GUI: GUI.Label keeps what was drawn in GUI.Labels for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		public static List<string> Labels { get; } = new List<string>();
		public static void Label(Rect position, string text) { Labels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
	}
}

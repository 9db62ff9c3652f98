// Stand-in for Unity's Input: touches fed by the host through Input.SetTouches; KeyCode, Touch and TouchPhase.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		/// <summary>
		/// Touches stay as set until the host sets them again, whereas Unity refreshes them every
		/// frame.
		/// </summary>
		public static void SetTouches(params Touch[] touches) { s_Touches = (Touch[])touches.Clone(); }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}
}

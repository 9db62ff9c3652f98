// Stand-in for Unity's Debug (console lines), attributes, ScriptableObject, UnityEngine.UI.Text, SceneManagement and the Events/EventSystems namespaces.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output as one line with no stack trace, unlike Unity's console
		/// entries, which carry one.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		// One line: the exception and the frame that threw it.
		public static void LogException(Exception exception)
		{
			string at = exception.StackTrace?.Split('\n')[0].Trim() ?? "";
			Console.Out.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message + " " + at);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	public class ScriptableObject : Object { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static string LoadedScene { get; private set; }
		// Records the scene name: scenes are not rebuilt here.
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			LoadedScene = sceneName;
			Debug.Log("SceneManager.LoadScene: " + sceneName + " (" + mode + ")");
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}

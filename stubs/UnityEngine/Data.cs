// Stand-in for Unity's PlayerPrefs (a file in persistentDataPath) and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
		}

		static Store s_Store;
		static string s_File;

		// Read again whenever persistentDataPath points somewhere else.
		static Store Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (file != s_File)
				{
					s_File = file;
					s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				}
				return s_Store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key); }
		/// <summary>
		/// Every SetInt and SetFloat writes the file at once here, while Unity keeps such changes
		/// in memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs.Floats.Remove(key); Prefs.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Prefs.Ints.Remove(key); Prefs.Floats[key] = value; Save(); }
		public static void Save()
		{
			Store s = Prefs;
			File.WriteAllText(s_File, JsonSerializer.Serialize(s));
		}
	}

	public sealed class WWW
	{
		/// <summary>
		/// Requests here fail with an error after 10 seconds, a limit that Unity's WWW does not
		/// set.
		/// </summary>
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] m_Bytes = new byte[0];
		volatile bool m_Done;
		static int s_Pending;

		// Stand-in's own: whether a download is still under way (the host waits for them at start-up).
		public static bool AnyPending { get { return Volatile.Read(ref s_Pending) > 0; } }

		public WWW(string url)
		{
			this.url = url;
			Interlocked.Increment(ref s_Pending);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await s_Client.GetAsync(url))
					{
						if (r.IsSuccessStatusCode) m_Bytes = await r.Content.ReadAsByteArrayAsync();
						else error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.GetBaseException().Message; }
				m_Done = true;
				Interlocked.Decrement(ref s_Pending);
			});
		}

		public string url { get; }
		public bool isDone { get { return m_Done; } }
		public string error { get; private set; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
	}
}

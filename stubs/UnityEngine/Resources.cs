// Stand-in for Unity's Resources, TextAsset and AssetBundle: assets read from the folder Resources beside the build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
		public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class AssetBundle : Object { }

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] s_Text = { ".txt", ".json", ".xml", ".csv", ".bytes" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				if (Path.GetFileNameWithoutExtension(file) == name && LoadFile(file) is Object o && type.IsInstanceOfType(o)) return o;
			return null;
		}

		// Every asset in the folder at path (and below), or the asset at path.
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return Load(path, type) is Object o ? new[] { o } : new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(LoadFile).Where(type.IsInstanceOfType).ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// Loads synchronously, so the request is already done when returned, unlike Unity,
			// where it finishes on a later frame.
			return new ResourceRequest { asset = Load<T>(path), isDone = true };
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			// Only forgets the cached object, so a later Load builds a new one; the object itself
			// is left as it is, unlike Unity, which unloads the asset.
			foreach (var e in s_Loaded.Where(e => ReferenceEquals(e.Value, assetToUnload)).ToList()) s_Loaded.Remove(e.Key);
		}

		// One object per file, as Unity keeps one per asset.
		static Object LoadFile(string file)
		{
			if (s_Loaded.TryGetValue(file, out Object o) && o) return o;
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			if (s_Text.Contains(ext)) o = new TextAsset(File.ReadAllBytes(file));
			else if (ext == ".wav") o = new AudioClip(name, WavLength(File.ReadAllBytes(file)));
			else if (ext == ".prefab")
			{
				// A prefab is only an empty GameObject named after the file; its saved contents
				// are never read, unlike Unity.
				var go = new GameObject(name);
				Engine.MarkAsset(go);
				o = go;
			}
			else return null;
			o.name = name;
			return s_Loaded[file] = o;
		}

		// Seconds of sound: the data chunk's size over the byte rate in the fmt chunk.
		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (size < 0) break;
				if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return byteRate > 0 ? (float)Math.Min(size, b.Length - i - 8) / byteRate : 0f;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}
	}
}

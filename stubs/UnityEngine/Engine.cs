// Stand-in for Unity's player loop (the stand-in's own class) and UnityEngine.Time: simulated frames in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Pending { public MonoBehaviour Owner; public Object Target; public string Method; public double Due; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static MonoBehaviour[] Behaviours { get { return s_Behaviours.ToArray(); } }
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Pending> s_Invokes = new List<Pending>();
		static readonly List<Pending> s_Destroys = new List<Pending>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		public static bool QuitRequested { get; set; }

		public static void Step()
		{
			// With no target frame rate, every frame here is a fixed 1/30 second of game time;
			// Unity instead runs as fast as the platform allows, so its deltaTime varies from
			// frame to frame.
			Time.Advance(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
			MonoBehaviour[] list = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start"); }
			// FixedUpdate runs once per fixed step of game time (none, one or several a frame), deltaTime the step.
			float frameDelta = Time.deltaTime;
			for (Time.s_FixedLeft += frameDelta; Time.s_FixedLeft >= Time.fixedDeltaTime - 1e-6f; Time.s_FixedLeft -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast(list, "FixedUpdate");
			}
			Time.deltaTime = frameDelta;
			Broadcast(list, "Update");
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.Live) co.m_Done = true;
				else if (co.m_Frame < Time.frameCount && Ready(co)) Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
			foreach (Pending p in Due(s_Invokes))
				if (!p.Owner.m_Destroyed) Send(p.Owner, p.Method);
			// Physics and its trigger messages run once per frame here, after Update and
			// coroutines; Unity simulates in each fixed step, before Update.
			Physics.Step();
			Broadcast(list, "LateUpdate");
			GUI.Labels.Clear();
			Broadcast(list, "OnGUI");
			foreach (Pending p in Due(s_Destroys)) DestroyNow(p.Target);
			Purge();
		}

		// Steps until that much time has passed at the unscaled frame rate (a time scale of 0 would never end).
		public static void Run(float seconds)
		{
			double end = Time.s_Unscaled + seconds - 1e-6;
			do Step(); while (Time.s_Unscaled < end && !QuitRequested);
		}

		public static void MarkAsset(GameObject go) { go.m_IsAsset = true; }

		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && !go.m_IsAsset) DestroyNow(go);
			Purge();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			Physics.Reset();
			GUI.Labels.Clear();
			Time.Reset();
			QuitRequested = false;
		}

		internal static void Register(GameObject go) { Objects.Add(go); }
		internal static void Register(MonoBehaviour b) { s_Behaviours.Add(b); }

		internal static void Awake(MonoBehaviour b)
		{
			b.m_Awoken = true;
			Send(b, "Awake");
		}

		// Runs Awake on the behaviours of a live hierarchy that have not had it yet.
		internal static void Awaken(GameObject go)
		{
			if (!go.Live) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Awoken && !b.m_Destroyed) Awake(b);
			for (int i = 0; i < go.transform.childCount; i++)
				Awaken(go.transform.GetChild(i).gameObject);
		}

		internal static bool HasMessage(MonoBehaviour b, string name) { return Method(b.GetType(), name) != null; }

		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			try
			{
				// A message written as a coroutine (IEnumerator Start) runs as one.
				if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void SendAll(IEnumerable<MonoBehaviour> list, string name)
		{
			foreach (MonoBehaviour b in list) if (b.isActiveAndEnabled) Send(b, name);
		}

		static void Broadcast(MonoBehaviour[] list, string name)
		{
			foreach (MonoBehaviour b in list)
				if (b.m_Started && !b.m_Destroyed && Method(b.GetType(), name) != null && b.isActiveAndEnabled) Send(b, name);
		}

		// Messages are found by name, private and inherited ones too.
		static MethodInfo Method(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			return s_Methods[(type, name)] = found;
		}

		internal static void Invoke(MonoBehaviour b, string name, float delay)
		{
			if (Method(b.GetType(), name) == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
			else s_Invokes.Add(new Pending { Owner = b, Method = name, Due = Time.s_Time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			s_Invokes.RemoveAll(p => p.Owner == b && p.Method == name);
		}

		static List<Pending> Due(List<Pending> list)
		{
			var due = list.FindAll(p => p.Due <= Time.s_Time + 1e-6);
			list.RemoveAll(due.Contains);
			due.Sort((a, b) => a.Due.CompareTo(b.Due));
			return due;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			Advance(co);
			if (!co.m_Done) s_Coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_Frame = Time.frameCount;
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (!more) { co.m_Stack.Pop(); co.m_Done = co.m_Stack.Count == 0; continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
				co.m_Wait = y;
				if (y is WaitForSeconds w) co.m_Until = Time.s_Time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case WaitForSeconds _: return Time.s_Time >= co.m_Until - 1e-6;
				case WWW w: return w.isDone;
				case Coroutine c: return c.m_Done;
				case AsyncOperation a: return a.isDone;
				// Any other yielded value resumes on the next frame here; Unity also waits on
				// instructions such as WaitForFixedUpdate and a CustomYieldInstruction's
				// keepWaiting, which this stub does not honour.
				default: return true;
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) s_Destroys.Add(new Pending { Target = obj, Due = Time.s_Time + t });
		}

		// OnDestroy for behaviours that had Awake, then the object (and its children) reads as null.
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour b && b.m_Awoken) Send(b, "OnDestroy");
				for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
				go.transform.Detach();
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour b && b.m_Awoken) Send(b, "OnDestroy");
				c.gameObject.m_Components.Remove(c);
			}
			obj.m_Destroyed = true;
		}

		static void Purge()
		{
			Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}
	}

	public static class Time
	{
		internal static double s_Time, s_Unscaled;
		internal static float s_FixedLeft;
		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// fixedDeltaTime is fixed at 0.02 here, whereas Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		/// <summary>
		/// realtimeSinceStartup follows the simulated unscaled time here, not the wall clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			s_Unscaled += dt;
			s_Time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			s_Time = s_Unscaled = 0;
			s_FixedLeft = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}

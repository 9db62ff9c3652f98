// Stand-in for Unity's UnityEngine.GameObject and Component: components, activity, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.Register(this);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity rejects tags not defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Active in the scene: not destroyed, and no inactive object or asset up the hierarchy.
		internal bool Live
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf || t.gameObject.m_IsAsset) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent here; Unity sends them to the object's behaviours
			// when its activity changes.
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			if (value) Engine.Awaken(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour b) Engine.Register(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			FillEmpty(c);
			c.OnAdded();
			if (c is MonoBehaviour b && Live) Engine.Awake(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) r.Add(t);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T t = GetComponent<T>();
			for (int i = 0; t == null && i < transform.childCount; i++)
				t = transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
			return t;
		}

		// Active scene objects only, as Unity does.
		public static GameObject Find(string name)
		{
			// Only an exact name matches here, whereas Unity's Find also accepts a path such as a
			// parent and child name joined by a slash.
			foreach (GameObject go in Engine.Objects) if (go.name == name && go.Live) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		internal virtual void OnAdded() { }
	}
}

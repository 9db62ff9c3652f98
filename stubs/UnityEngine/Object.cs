// Stand-in for Unity's UnityEngine.Object: names, Unity's null for destroyed objects, Destroy and Instantiate (hierarchy cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }

		static bool Alive(Object o) { return !(o is null) && !o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return (o is null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		// Clones the hierarchy of a GameObject or of a component's GameObject; other objects are copied field by field.
		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			if (root == null)
			{
				var o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, map);
				o.name = original.name + "(Clone)";
				return (T)o;
			}
			GameObject copy = CloneTree(root, map);
			copy.name = root.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			Engine.Awaken(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (Component c in src.m_Components)
				if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			for (int i = 0; i < src.transform.childCount; i++)
				CloneTree(src.transform.GetChild(i).gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// Unity's serialised fields: public or [SerializeField], not static, readonly or [NonSerialized].
		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
			// Every value type counts as serialisable here, so structs without [Serializable] are
			// copied and filled too; Unity serialises only primitives, enums, its own structs and
			// structs marked [Serializable].
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsPlainClass(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"); }

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is IList list)
			{
				Type t = v.GetType();
				IList copy = t.IsArray ? Array.CreateInstance(t.GetElementType(), list.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < list.Count; i++)
					if (t.IsArray) copy[i] = CopyValue(list[i], map); else copy.Add(CopyValue(list[i], map));
				return copy;
			}
			object n = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, n, map);
			return n;
		}

		// What Unity's serialiser leaves in a new component: lists, arrays and plain serialisable objects are never null.
		internal static void FillEmpty(object obj, int depth = 0)
		{
			if (depth > 10) return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(obj);
				if (v == null && (t.IsArray || IsList(t) || IsPlainClass(t)))
					f.SetValue(obj, v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true));
				if (v != null && IsPlainClass(t)) FillEmpty(v, depth + 1);
			}
		}
	}
}

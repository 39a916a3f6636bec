// Stand-in for Unity's engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, ScriptableObject, Coroutine
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objName = "";
		internal bool destroyed;
		internal bool destroyPending;
		internal event Action Destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject?.objName : objName; }
			set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
		}

		internal void RaiseDestroyed()
		{
			var d = Destroyed;
			Destroyed = null;
			Host.Raise(d);
		}

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj)
		{
			if (!Dead(obj)) Host.Destroy(obj);
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Host.objects.ToArray())
			{
				if (!go.InScene) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				var copy = (Object)CreateLike(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), typeof(Object), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var root = CopyTree(src, null, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, c.GetType(), EngineBase(c.GetType()), map);
					if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
				}
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			Host.Wake(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.active = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.Attach(parent);
			foreach (var c in src.components.ToArray())
				if (!(c is Transform)) map[c] = Host.Add(go, c.GetType());
			foreach (var t in src.transform.children.ToArray()) CopyTree(t.gameObject, go.transform, map);
			return go;
		}

		static Type EngineBase(Type t)
		{
			while (t.BaseType != typeof(Component) && t.BaseType != typeof(Behaviour) && t.BaseType != typeof(MonoBehaviour)) t = t.BaseType;
			return t.BaseType;
		}

		static object CreateLike(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

		static void CopyFields(object from, object to, Type t, Type stop, Dictionary<object, object> map)
		{
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != typeof(Object).Assembly) continue;
					if (CopyValue(f.GetValue(from), f.FieldType, map, out var v)) f.SetValue(to, v);
				}
		}

		static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));

		static bool CopyValue(object v, Type type, Dictionary<object, object> map, out object result)
		{
			result = v;
			// A null field of a serializable class stays null in the clone here, while Unity's
			// serializer fills such a field with a fresh default instance.
			if (v == null) return Copyable(type);
			var t = v.GetType();
			if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			if (t.IsValueType || v is string) return true;
			if (map.TryGetValue(v, out var done)) { result = done; return true; }
			if (v is Array a)
			{
				var arr = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					if (!CopyValue(a.GetValue(i), t.GetElementType(), map, out var e)) return false;
					arr.SetValue(e, i);
				}
				result = arr;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v)
				{
					if (!CopyValue(item, t.GetGenericArguments()[0], map, out var e)) return false;
					list.Add(e);
				}
				result = list;
				return true;
			}
			if (Copyable(t))
			{
				var copy = CreateLike(t);
				// Through the map, a plain serializable object reached from two fields becomes one
				// shared copy here, whereas Unity's serializer (without SerializeReference) gives
				// each field its own copy.
				map[v] = copy;
				CopyFields(v, copy, t, typeof(object), map);
				result = copy;
				return true;
			}
			return false;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// There is no check for an inactive GameObject here, so the routine always starts; Unity
		/// refuses to start a coroutine on an inactive object and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Host.Resume(c);
			if (!c.done) Host.coroutines.Add(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal bool done;
	}

	public class ScriptableObject : Object
	{
	}
}

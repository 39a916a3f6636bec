// Stand-in for Unity's engine (UnityEngine): GameObject
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Host.Add(this, typeof(Transform));
			Host.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsPrefab => prefab || (transform.parent != null && transform.parent.gameObject.IsPrefab);
		internal bool InScene => !destroyed && activeInHierarchy && !IsPrefab;

		/// <summary>
		/// Deactivating sends no OnDisable and activating sends no OnEnable here, unlike Unity;
		/// activation only awakes components that have not yet awoken.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Host.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = Host.Add(this, type);
			if (c is MonoBehaviour b) Host.Awake(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool all)
		{
			if (!all && !go.activeInHierarchy) return;
			foreach (var c in go.components)
				if (c is T t) list.Add(t);
			foreach (var child in go.transform.children) Collect(child.gameObject, list, all);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed && Host.Send(b, methodName, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A name containing '/' is not treated as a hierarchy path here, unlike Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Host.objects)
				if (go.InScene && go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(go => go.InScene && go.tag == tag).ToArray();
		}
	}
}

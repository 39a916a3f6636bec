// Stand-in for Unity's engine (UnityEngine): the player loop, scene loading and message dispatch, driven by the host program
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Host
	{
		public const float Step = 1f / 60f;
		public static bool quit;
		public static string prefsPath = "playerprefs.json";
		public static TextWriter Out = Console.Out;

		internal static event Action FrameUpdate;
		internal static event Action TweenUpdate;
		internal static event Action Resetting;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pending = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static bool building;
		internal static string pendingScene;

		public static void Print(string line) => Out.WriteLine(line);

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) Destroy(go);
			FlushDestroys();
			Print("[scene] " + name);
			building = true;
			try { Catch(build); }
			finally { building = false; }
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour b) Awake(b);
			FlushDestroys();
		}

		public static void Frame()
		{
			// Each frame advances time by a fixed 1/60 s times timeScale, unlike Unity, which
			// measures real frame time.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour b && b.awoken && !b.started && b.enabled && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && b.started && b.enabled && Live(b)) Send(b, "Update");
			// Any yielded value other than an unfinished WWW resumes the routine on the next
			// frame; Unity instead honours waits such as WaitForSeconds.
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (!(co.wait is WWW w) || w.isDone) Resume(co);
			}
			coroutines.RemoveAll(co => co.done);
			Raise(FrameUpdate);
			Raise(TweenUpdate);
			foreach (var c in components.ToArray())
				if (c is Animator a && a.enabled && Live(a)) Catch(() => a.Step(Time.deltaTime));
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && b.started && b.enabled && Live(b)) Send(b, "LateUpdate");
			FlushDestroys();
			if (pendingScene != null)
			{
				var s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / Step);
			for (int i = 0; i < n && !quit; i++) Frame();
		}

		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

		public static void SetMouseDown(Collider hit)
		{
			Input.pendingMouse = true;
			Input.pendingPointer = hit;
		}

		public static void SetKey(KeyCode key) => Input.pendingKeys.Add(key);

		public static GameObject[] Objects() => objects.FindAll(go => !go.destroyed && !go.IsPrefab).ToArray();

		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) Destroy(go);
			FlushDestroys();
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingScene = null;
			quit = false;
			building = false;
			Time.deltaTime = Time.time = 0;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.data = null;
			Input.EndFrame();
			Input.mousePosition = Vector3.zero;
			Raise(Resetting);
		}

		internal static void Catch(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Raise(Action ev)
		{
			if (ev == null) return;
			foreach (Action h in ev.GetInvocationList()) Catch(h);
		}

		internal static string Describe(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var text = e.GetType().Name + ": " + e.Message;
			var first = (e.StackTrace ?? "").Split('\n')[0].Trim();
			var m = Regex.Match(first, @"^at (.+?)(?: in (.+):line (\d+))?$");
			if (m.Success)
				text += "\n" + m.Groups[1].Value.Replace("(", " (") + (m.Groups[2].Success ? " (at " + Path.GetFileName(m.Groups[2].Value) + ":" + m.Groups[3].Value + ")" : "");
			return text;
		}

		internal static bool Live(Component c) => !c.destroyed && c.gameObject.InScene;

		internal static Component Add(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			components.Add(c);
			return c;
		}

		internal static void Wake(GameObject go)
		{
			if (building || !go.InScene) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b) Awake(b);
			foreach (var t in go.transform.children.ToArray()) Wake(t.gameObject);
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (building || b.awoken || !Live(b)) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static void Broadcast(string message, object arg = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && b.awoken && Live(b)) Send(b, message, arg, arg != null);
		}

		internal static bool Send(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
		{
			var m = Method(target.GetType(), name, hasArg);
			if (m == null) return false;
			var ps = m.GetParameters();
			var args = ps.Length == 0 ? null : new[] { hasArg ? arg : ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
			Catch(() =>
			{
				if (m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) target.StartCoroutine(routine);
			});
			return true;
		}

		static MethodInfo Method(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out var found)) return found;
			for (var t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var n = m.GetParameters().Length;
					if (n == 0) zero = m;
					else if (n == 1) one = m;
				}
				if (zero != null || one != null)
				{
					found = withArg ? one ?? zero : zero ?? one;
					break;
				}
			}
			return methods[(type, name, withArg)] = found;
		}

		internal static void Resume(Coroutine co)
		{
			bool more = false;
			Catch(() => more = co.routine.MoveNext());
			if (more) co.wait = co.routine.Current;
			else co.done = true;
		}

		internal static void Destroy(Object o)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error.
			if (o is Transform || o.destroyPending) return;
			o.destroyPending = true;
			pending.Add(o);
		}

		static void FlushDestroys()
		{
			while (pending.Count > 0)
			{
				var batch = pending.ToArray();
				pending.Clear();
				foreach (var o in batch) Kill(o);
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var c in go.components.ToArray())
					if (!(c is Transform)) Kill(c);
				foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
				go.transform.Attach(null);
				objects.Remove(go);
				Kill(go.transform);
			}
			else if (o is Component c)
			{
				// No OnDisable is sent before OnDestroy here, unlike Unity.
				if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
				c.gameObject.components.Remove(c);
				components.Remove(c);
			}
			o.destroyed = true;
			o.RaiseDestroyed();
		}
	}
}

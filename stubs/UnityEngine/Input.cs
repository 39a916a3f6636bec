// Stand-in for Unity's engine (UnityEngine): Input, Screen, Camera, Ray, RaycastHit, Physics, Collider, BoxCollider (the host says what the pointer is over)
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool pendingMouse, mouseDown;
		internal static Collider pendingPointer, pointer;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		/// <summary>
		/// Keys set by the host count as held only for the one frame they are applied in, unlike
		/// Unity's GetKey, which stays true while the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);

		internal static void BeginFrame()
		{
			mouseDown = pendingMouse;
			pointer = pendingPointer;
			keys.UnionWith(pendingKeys);
			pendingMouse = false;
			pendingPointer = null;
			pendingKeys.Clear();
			if (pointer != null)
			{
				var cam = Camera.main;
				mousePosition = cam != null ? cam.WorldToScreenPoint(pointer.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f);
			}
		}

		internal static void EndFrame()
		{
			mouseDown = false;
			pointer = null;
			keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size, unlike Unity's real screen size.
		/// </summary>
		public static int width => 640;
		public static int height => 1136;
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// Ignores the ray and hits the live collider the host set, unlike Unity's physics cast.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			var c = Input.pointer;
			if (c == null || !Host.Live(c)) return false;
			hitInfo.collider = c;
			return true;
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get
			{
				foreach (var c in Host.components)
					if (c is Camera cam && cam.enabled && Host.Live(cam) && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (var c in Host.components)
					if (c is Camera cam && cam.enabled && Host.Live(cam)) list.Add(cam);
				return list.ToArray();
			}
		}

		float PixelsPerUnit => rect.height * Screen.height / (2 * orthographicSize);
		Vector3 Center => new Vector3((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var d = position - transform.position;
			var c = Center;
			return new Vector3(c.x + d.x * PixelsPerUnit, c.y + d.y * PixelsPerUnit, d.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray();
		}
	}
}

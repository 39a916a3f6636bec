// Stand-in for Unity's engine (UnityEngine): Transform (positions add up the parent chain, rotations are Euler angles)
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentT;
		Vector3 localEuler;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localEuler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 eulerAngles
		{
			get { return parentT == null ? localEuler : parentT.eulerAngles + localEuler; }
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		/// <summary>
		/// Only the yaw is used here, so forward always stays level; Unity derives forward from the
		/// whole rotation, so pitch and roll tilt it.
		/// </summary>
		public Vector3 forward
		{
			get
			{
				float y = eulerAngles.y * Mathf.Deg2Rad;
				return new Vector3(Mathf.Sin(y), 0, Mathf.Cos(y));
			}
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				var pos = position;
				var euler = eulerAngles;
				Attach(value);
				position = pos;
				eulerAngles = euler;
				Host.Wake(gameObject);
			}
		}

		internal void Attach(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		public Transform FindChild(string name)
		{
			foreach (var t in children)
				if (t.name == name) return t;
			return null;
		}

		public void Rotate(Vector3 eulers)
		{
			localEulerAngles = localEuler + eulers;
		}
	}
}

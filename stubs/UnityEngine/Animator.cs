// Stand-in for Unity's engine (UnityEngine): Animator with a placeholder controller (trigger and timed transitions between named states)
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public string start;
		internal readonly List<(string from, string trigger, string to)> triggers = new List<(string, string, string)>();
		internal readonly List<(string from, float seconds, string to)> timed = new List<(string, float, string)>();

		public RuntimeAnimatorController On(string from, string trigger, string to)
		{
			triggers.Add((from, trigger, to));
			return this;
		}

		public RuntimeAnimatorController After(string from, float seconds, string to)
		{
			timed.Add((from, seconds, to));
			return this;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public int nameHash => name == null ? 0 : Animator.StringToHash(name);
		public bool IsName(string n) => name != null && (name == n || name.EndsWith("." + n));
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		string state;
		float stateTime;
		readonly HashSet<string> set = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				Enter(value?.start);
			}
		}

		/// <summary>
		/// The layer argument is ignored here, unlike Unity, where it picks the layer to play on.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Enter(stateName);
			if (controller != null)
				foreach (var t in controller.timed)
					if (t.from == stateName) stateTime = normalizedTime * t.seconds;
		}

		public void SetTrigger(string name) => set.Add(name);

		/// <summary>
		/// layerIndex is ignored here; Unity reads the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char ch in name) h = (h ^ ch) * 16777619;
			return (int)h;
		}

		void Enter(string s)
		{
			state = s;
			stateTime = 0;
		}

		internal void Step(float dt)
		{
			if (controller == null) return;
			stateTime += dt;
			foreach (var t in controller.triggers)
				if (t.from == state && set.Remove(t.trigger))
				{
					Enter(t.to);
					return;
				}
			foreach (var t in controller.timed)
				if (t.from == state && stateTime >= t.seconds)
				{
					Enter(t.to);
					return;
				}
		}
	}
}

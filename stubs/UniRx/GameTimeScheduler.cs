// Stand-in for UniRx's main-thread scheduler: Rx's time operators run on the frame loop's scaled game time.
extern alias rx;
using System;
using System.Collections.Generic;
using UnityEngine;
using rx::System.Reactive.Concurrency;

namespace UniRx
{
	internal sealed class GameTimeScheduler : IScheduler, ISchedulerPeriodic, IServiceProvider
	{
		public static readonly GameTimeScheduler Instance = new GameTimeScheduler();
		static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

		readonly List<Item> queue = new List<Item>();
		long sequence;
		bool hooked;

		// The frame loop's hook is taken at the first scheduled action after each host reset, so a reset
		// host runs timers at the same point of the frame as a new process does.
		GameTimeScheduler()
		{
			Host.Resetting += () => { queue.Clear(); Host.FrameUpdate -= RunDue; hooked = false; };
		}

		/// <summary>
		/// Game time counted from a fixed start and rounded to whole milliseconds, so it moves only
		/// when the frame loop advances Time.time. UniRx's main-thread scheduler reports the
		/// wall-clock UTC time instead.
		/// </summary>
		public DateTimeOffset Now { get { return Epoch.AddTicks((long)Math.Round(Time.time * 1000.0) * TimeSpan.TicksPerMillisecond); } }

		public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) { return Schedule(state, Now, action); }
		public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			return Schedule(state, Now + (dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime), action);
		}

		public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			Item item = null;
			item = At(dueTime, () => item.inner = action(this, state));
			return item;
		}

		public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
		{
			var due = Now + period;
			var stopped = false;
			Item next = null;
			Action tick = null;
			tick = () =>
			{
				try { state = action(state); }
				catch { stopped = true; throw; }
				var now = Now;
				due = due + period > now ? due + period : now + period;
				if (!stopped) next = At(due, tick);
			};
			next = At(due, tick);
			return new Disposer(() => { stopped = true; next.Dispose(); });
		}

		public object GetService(Type serviceType) { return serviceType == typeof(ISchedulerPeriodic) ? this : null; }

		Item At(DateTimeOffset due, Action run)
		{
			if (!hooked) { hooked = true; Host.FrameUpdate += RunDue; }
			var item = new Item { owner = this, due = due, sequence = ++sequence, run = run };
			queue.Add(item);
			return item;
		}

		void RunDue()
		{
			var now = Now;
			var ready = queue.FindAll(i => i.due <= now);
			if (ready.Count == 0) return;
			queue.RemoveAll(i => i.due <= now);
			ready.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.sequence.CompareTo(b.sequence));
			foreach (var item in ready)
				if (!item.cancelled) Host.Catch(item.run);
		}

		sealed class Item : IDisposable
		{
			public GameTimeScheduler owner;
			public DateTimeOffset due;
			public long sequence;
			public Action run;
			public IDisposable inner;
			public bool cancelled;

			public void Dispose()
			{
				cancelled = true;
				owner.queue.Remove(this);
				if (inner != null) inner.Dispose();
			}
		}

		sealed class Disposer : IDisposable
		{
			Action action;
			public Disposer(Action action) { this.action = action; }
			public void Dispose() { var a = action; action = null; if (a != null) a(); }
		}
	}
}
